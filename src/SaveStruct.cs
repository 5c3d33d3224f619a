// 暗号化で使用しているクラスをエンコーダーとデコーダーのインターフェースを継承している
// クラスInterface
public class EncryptEcc : ISaveEncrypt {
	/// <summary>
	/// Passed to both encode and decode, so decoding needs the same key that was used for encoding.
	/// </summary>
	public string enc_key {get;set;}
	public byte[] data {get;set;}
	public byte[] encode(byte[] dec){
		return ECC_Encryption.Encryption(dec, enc_key);
	}
	public byte[] decode(byte[] enc){
		return ECC_Encryption.Decryption(enc, enc_key);
	}
}




// JSONで保存するなら
public class SaveJsonData : ISavedata {
	public string json;
}
