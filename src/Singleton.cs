/*
 * Lazily finds or creates the instance of T that Instance hands out, and creates a persistent
 * GameObject when the scene has none.
 */
using UnityEngine;  
  
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{  
	private static object _lock = new object();  
  
	public static T Instance
	{  
		get
		{
    		// After OnDestroy runs on an instance of this T, builds outside the editor get null
    		// instead of a new object.
    		if (applicationIsQuitting && !Application.isEditor) {
        		return null;
    		}
            
			lock(_lock)
			{   
				if (_instance == null)
				{  
					_instance = (T)FindObjectOfType(typeof(T));  
 
					// With several instances present, the first one found is kept and returned.
					if(FindObjectsOfType(typeof(T)).Length > 1)
					{  
						return _instance;  
					} 
					
					if (_instance == null)
					{  
						GameObject singletonObject = new GameObject();
						_instance = singletonObject.AddComponent<T>();  
						singletonObject.name = "(singleton) " + typeof(T).ToString();  
						DontDestroyOnLoad(singletonObject);  
					}  
				}

				return _instance;  
			}  
		}  
	}

	private static bool applicationIsQuitting = false;

	static T _instance;  
	public void OnDestroy () {
    	applicationIsQuitting = true;
	}
}
