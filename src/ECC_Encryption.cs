/*
 * Both methods pass the array, a direction flag and a string key to PackUtility.cryptDataFromKey,
 * then return that same array.
 */
using UnityEngine;

public class ECC_Encryption : MonoBehaviour {
	public static byte[] Encryption( byte[] src_bytes, string key )
	{
		PackUtility.cryptDataFromKey(true, src_bytes, 0, 100, key, false);
		return src_bytes;
	}

	public static byte[] Decryption( byte[] src_bytes, string key )
	{
		PackUtility.cryptDataFromKey(false, src_bytes, 0, 100, key, false);
		return src_bytes;
	}
}
