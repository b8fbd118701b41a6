/*
 * Encrypts and decrypts strings with AES, using a key fetched from a remote service for the
 * current company and division. Encrypt and Decrypt each load a row from
 * USP_CN2405B_INVOICE_T_SELECT and build a JSON payload from it. They post that payload to the
 * row's KEY_HTTP address through vld_scheck and use the returned text as both key and IV. When the
 * service answers with a non-success status, both return an empty string.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Selneza.Asp.Windows.Base;
using Newtonsoft.Json.Linq;
using System.Data;

namespace Selneza.Asp.Pages.Etc
{
    class CN2405B_PWD
    {
        public static string Encrypt(string plainText, string div_cd)
        {
            // Only the first row is used, and an empty result throws on Rows[0].
            DataTable dt = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", new object[] { IGlobal.InfoCompany.CompanyCode, div_cd });
            string http = dt.Rows[0]["KEY_HTTP"].ToString();
            // The payload pairs the row's PRD_CD and KEY_CHAR with the current company code and
            // the given div_cd.
            string data = "{\"prd_cd\": \"" + dt.Rows[0]["PRD_CD"].ToString()
                    + "\",\"co_cd\": \"" + IGlobal.InfoCompany.CompanyCode
                    + "\",\"div_cd\": \"" + div_cd
                    + "\",\"duzon_key\": \"" + dt.Rows[0]["KEY_CHAR"].ToString()
                    + "\"}";
            string aeskeyiv = vld_scheck(new string[] { http, data });
            // An empty key means vld_scheck got a non-success status, so no cipher work is
            // attempted.
            if (aeskeyiv.ToString() != "")
            {
                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Key = Encoding.UTF8.GetBytes(aeskeyiv);
                    // The same bytes serve as key and IV, so the returned text must encode to
                    // exactly 16 UTF-8 bytes, or the IV setter throws.
                    aesAlg.IV = Encoding.UTF8.GetBytes(aeskeyiv);

                    ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                        {
                            using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                            {
                                swEncrypt.Write(plainText);
                            }

                            // This read comes after the writer's using block, which closes the
                            // crypto stream and writes the final padded block; reading earlier
                            // would lose it.
                            return Convert.ToBase64String(msEncrypt.ToArray());
                        }
                    }
                }
            }
            else
            {
                return string.Empty;
            }
        }

        public static string Decrypt(string cipherText, string div_cd)
        {
            DataTable dt = (DataTable)IGlobal.IMFrame.Invoke("USP_CN2405B_INVOICE_T_SELECT", new object[] { IGlobal.InfoCompany.CompanyCode, div_cd });
            string http = dt.Rows[0]["KEY_HTTP"].ToString();
            // The lookup and payload match Encrypt, so a value decrypts only under the same
            // company code and div_cd.
            string data = "{\"prd_cd\": \"" + dt.Rows[0]["PRD_CD"].ToString()
                    + "\",\"co_cd\": \"" + IGlobal.InfoCompany.CompanyCode
                    + "\",\"div_cd\": \"" + div_cd
                    + "\",\"duzon_key\": \"" + dt.Rows[0]["KEY_CHAR"].ToString()
                    + "\"}";
            string aeskeyiv = vld_scheck(new string[] { http, data });
            if (aeskeyiv.ToString() != "")
            {
                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Key = Encoding.UTF8.GetBytes(aeskeyiv);
                    aesAlg.IV = Encoding.UTF8.GetBytes(aeskeyiv);

                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    // Input that is not valid Base64 throws FormatException here.
                    byte[] bytes = Convert.FromBase64String(cipherText);
                    using (MemoryStream msDecrypt = new MemoryStream(bytes))
                    {
                        using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                        {
                            using (StreamReader srDecrypt = new StreamReader(csDecrypt))
                            {
                                // A wrong key or damaged data surfaces as an exception while
                                // reading.
                                return srDecrypt.ReadToEnd();
                            }
                        }
                    }
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// args[0] is the URL and args[1] the request body; a network failure throws instead of
        /// returning empty.
        /// </summary>
        public static string vld_scheck(string[] args)
        {
            using (HttpClient client = new HttpClient())
            {
                string url = args[0];
                string postData = args[1];

                var content = new StringContent(postData, Encoding.UTF8);
                // Blocks the calling thread until the response arrives.
                HttpResponseMessage response = client.PostAsync(url, content).Result;

                if (response.IsSuccessStatusCode)
                {
                    Task<string> responseBody = response.Content.ReadAsStringAsync();
                    JObject jsonObj = JObject.Parse(responseBody.Result);

                    // Access the desired attributes
                    string responseBodyAttribute = jsonObj["body"].ToString();

                    // The body field holds JSON text, so it is parsed a second time, and its text
                    // field is the key; a missing field throws.
                    JObject jsonObj2 = JObject.Parse(responseBodyAttribute);

                    // Access the desired attributes
                    string key = jsonObj2["text"].ToString();
                    return key;
                }
                else
                {
                    // Asks the user to contact after-sales support to check whether invoice
                    // management has expired.
                    IGlobal.IMFrame.ShowMsg("请联系示例软件科技有限公司的售后服务,确认发票管理是否已过有效期!");
                    return string.Empty;
                }
            }
        }
    }
}
