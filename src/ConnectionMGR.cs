/*
 * Reads Android's active network state through the Java bridge into HasInternet. The static
 * constructor runs check once before first use, and check can be called again to refresh the
 * value. If the connectivity service or the active network info cannot be obtained, the failure is
 * logged and HasInternet is false.
 */
using UnityEngine;

public class ConnectionMGR
{
	static ConnectionMGR()
	{
		ConnectionMGR.check();
	}

	public static bool HasInternet
	{
		get;
		private set;
	}

	private static void Log(string str)
	{
		Debug.Log("[ConnectionMGR] - " + str);
	}

	public static void check()
	{
		AndroidJavaObject connectivityManager = null;
		try
		{
			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			connectivityManager = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", new object[]
			{
				"connectivity"
			});
		}
		catch
		{
			ConnectionMGR.Log("no connectivityManager");
		}
		if (connectivityManager != null)
		{
			// Disposes the Java reference once the query is done.
			using (connectivityManager)
			{
				AndroidJavaObject networkInfo = null;
				try
				{
					networkInfo = connectivityManager.Call<AndroidJavaObject>("getActiveNetworkInfo", new object[0]);
				}
				catch
				{
					ConnectionMGR.Log("no activeNetworkInfo");
				}
				if (networkInfo != null)
				{
					// Reflects isConnected of the active network only.
					ConnectionMGR.HasInternet = networkInfo.Call<bool>("isConnected", new object[0]);
				}
				else
				{
					ConnectionMGR.HasInternet = false;
				}
			}
		}
		else
		{
			ConnectionMGR.HasInternet = false;
		}
	}
}
