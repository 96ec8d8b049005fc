using UnityEngine;

public class ConnectionMGR
{
	/// <summary>
	/// The static constructor runs check once before first use; call check again to refresh.
	/// </summary>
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

	/// <summary>
	/// HasInternet ends false whenever the Java lookup fails or finds no active network.
	/// </summary>
	public static void check()
	{
		AndroidJavaObject androidJavaObject = null;
		try
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity").Call<AndroidJavaObject>("getSystemService", new object[]
			{
				"connectivity"
			});
		}
		catch
		{
			ConnectionMGR.Log("no connectivityManager");
		}
		if (androidJavaObject != null)
		{
			// Disposing releases the Java object reference.
			using (androidJavaObject)
			{
				AndroidJavaObject androidJavaObject2 = null;
				try
				{
					androidJavaObject2 = androidJavaObject.Call<AndroidJavaObject>("getActiveNetworkInfo", new object[0]);
				}
				catch
				{
					ConnectionMGR.Log("no activeNetworkInfo");
				}
				if (androidJavaObject2 != null)
				{
					// Reports the Java isConnected value of the active network.
					ConnectionMGR.HasInternet = androidJavaObject2.Call<bool>("isConnected", new object[0]);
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
