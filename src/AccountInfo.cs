/*
 * Static fields hold one set of login values, readable anywhere without creating an instance.
 */
using UnityEngine;

[System.Serializable]
public class AccountInfo
{
	public static string PUID = string.Empty;
	public static int PTime;
	public static string Puname = string.Empty;
	public static string PSign = string.Empty;
	public static string PWSign = string.Empty;
	public static string IsBind = string.Empty;
}
