/*
 * Encrypts and decrypts strings with Rijndael at 256-bit key and block sizes, returning Base64
 * ciphertext. The key is the MD5 hex digest of a fixed string, computed on first use and cached.
 * Each encryption makes a new random IV and keeps it in a static field, so a caller must read
 * AES_IV right after AES_encrypt and pass it to AES_decrypt.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

public class Crypto{
	private static string md5Key;
    private static string md5Iv;

    /// <summary>
	/// (AES) AES 암호화  Key - 그때그때, 지속 , 실수 다르게
    /// </summary>
	private static string AES_Key{
		get{
			if(string.IsNullOrEmpty(md5Key))
			{
				// The 16-byte digest becomes 32 hex characters, and their UTF-8 bytes give the 32
				// bytes a 256-bit key needs.
				md5Key = MD5Hash("ENCRYPTION_KEY_PLACEHOLDER");
			}
			return md5Key;
		}
	}

    /// <summary>
	/// (AES) AES 암호화  IV - 그때그때, 지속 , 실수 다르게
	/// </summary>
	public static string AES_IV
	{
		get{
			return md5Iv;
		}
	}

	/// <summary>
	/// IV 값 생성
	/// </summary>
	/// <returns> iv 값</returns>
	private static string GENERATE_AES_IV()
	{
		// The 16 random bytes become a 32-character hex string, and that string's UTF-8 bytes, not
		// the raw bytes, are the 32-byte IV that the 256-bit block size requires.
		byte[] RandomBytes = new byte[16];
		using (var rng = new RNGCryptoServiceProvider())
		{
			rng.GetBytes(RandomBytes);
		}
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < RandomBytes.Length; i++)
		{
			sb.AppendFormat("{0:x2}", RandomBytes[i]);
		}
		md5Iv = sb.ToString();
		return md5Iv;
	}
    
    public static string MD5Hash(string Data)
    {
        MD5 md5 = new MD5CryptoServiceProvider();

        //compute hash from the bytes of text  
        byte[] bytes = md5.ComputeHash(Encoding.ASCII.GetBytes(Data));
        StringBuilder sb = CommonNew.StrBuilder1;
        //get hash result after compute it  
        for (int i = 0; i < bytes.Length; i++)
        {
            sb.AppendFormat("{0:x2}", bytes[i]);
        }

        return sb.ToString();
    }

	private string ByteToString(byte[] strByte)
	{
		string str = Encoding.Default.GetString(strByte);
		return str;
	}
	
	private byte[] StringToByte(string str)
	{
		byte[] StrByte = Encoding.UTF8.GetBytes(str);
		return StrByte;
	}



	public static string AES_encrypt(string Input)
	{
		// Replaces the shared IV before AES_IV is read below, so any IV from an earlier call is
		// lost unless the caller saved it.
		GENERATE_AES_IV();
		var aes = new RijndaelManaged {

			KeySize = 256,
			BlockSize = 256,
			Padding = PaddingMode.PKCS7,
			Key = Encoding.UTF8.GetBytes(AES_Key),
			IV = Encoding.UTF8.GetBytes(AES_IV),
		};

		var encrypt = aes.CreateEncryptor(aes.Key, aes.IV);
		byte[] xBuff = null;
		using (var ms = new System.IO.MemoryStream()) {
			using (var cs = new System.Security.Cryptography.CryptoStream(ms, encrypt, System.Security.Cryptography.CryptoStreamMode.Write)) {
				byte[] xXml = System.Text.Encoding.UTF8.GetBytes(Input);
				cs.Write(xXml, 0, xXml.Length);
			}

			// ToArray runs after the inner using, because disposing the CryptoStream writes the
			// final padded block into the MemoryStream.
			xBuff = ms.ToArray();
		}


	    string Output = System.Convert.ToBase64String (xBuff);
		
		return Output;
	}

	/// <summary>
	/// ivValue must be the AES_IV string from the matching encryption. In CBC a wrong IV only
	/// changes the first decrypted block, so it need not raise an error.
	/// </summary>
	public static string AES_decrypt(string Input, string ivValue)
	{
		var aes = new RijndaelManaged {
			KeySize = 256,
			BlockSize = 256,
			Mode = System.Security.Cryptography.CipherMode.CBC,
			Padding = PaddingMode.PKCS7,			
			Key = Encoding.UTF8.GetBytes(AES_Key),
			IV = Encoding.UTF8.GetBytes(ivValue),
		};
		var decrypt = aes.CreateDecryptor();
		byte[] xBuff = null;
		using (var ms = new System.IO.MemoryStream()) {
			using (var cs = new System.Security.Cryptography.CryptoStream(ms, decrypt, System.Security.Cryptography.CryptoStreamMode.Write)) {
				byte[] xXml = System.Convert.FromBase64String(Input);
				cs.Write(xXml, 0, xXml.Length);
			}

			xBuff = ms.ToArray();
		}
		
		string Output = System.Text.Encoding.UTF8.GetString (xBuff);
		return Output;
		
	}

}
