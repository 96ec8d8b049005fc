using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{		
	/// <summary>
	/// Singleton instance.
	/// </summary>
	protected static T instance;
	
	/// <summary>
	/// Gets the instance of the singleton.
	/// </summary>
	/// <value>The instance.</value>
	public static T Instance
	{
		get
		{	
			if (instance == null)
			{	
				//Find the object in the scene
				instance = (T)FindObjectOfType( typeof(T) );
				
				//error
				if (instance == null) {	
					Debug.LogError ("An instance of " + typeof(T) + 
					                " is needed in the scene, but there is none.");
				}
			}
			
			return instance;
		}
	}
}
