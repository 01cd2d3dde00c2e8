/*
 * Encrypts text with a fixed RSA public key given as XML. MD5RSAEncrypt first passes the text
 * through MD5.Encrypt; RSAEncrypt then UTF-8 encodes it, encrypts it and returns Base64.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public static class RSAAlgorithm
{
    public static string MD5RSAEncrypt(string content)
    {
        return RSAEncrypt(MD5.Encrypt(content));
    }

    //string的加密
    public static string RSAEncrypt(string content)
    {
        string xmlKeyInfo = @"<RSAKeyValue><Modulus>3c11dpObLJIgd9Ml0eek9i7H9m7jwcx42r7xfSS88Uy+yCJLNF0iPwIXLPPU3jaJSLthfiMEksK3xrwga0RBOFgam7rLtW62U7gMOHRa4LXlJwzHudflg6RPyOXKnK7AQcYotZs68utBlUGwZZxviHdKDkP9xJ0FEaRkqTJ64dE=</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";
        RSACryptoServiceProvider rsaComponent = new RSACryptoServiceProvider();
        rsaComponent.FromXmlString(xmlKeyInfo);
        // false selects PKCS#1 v1.5 padding; input longer than the key allows makes Encrypt throw.
        return Convert.ToBase64String(rsaComponent.Encrypt(Encoding.UTF8.GetBytes(content), false));
    }
}
