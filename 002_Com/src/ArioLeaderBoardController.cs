/*
 * Bridges Unity to an Android Java class and to ArioGameService through one instance that persists
 * across scenes. Awake builds the Java class handle. GetNumber calls a static Java method and
 * names this GameObject and OnGetNumberJavaListener as the reply target; that method forwards the
 * reply to a shared static listener. SignIn and SignOut register a handler on the service before
 * calling it, and a connect result opens leaderboard "21".
 */
using UnityEngine;
using System;



public class ArioLeaderBoardController : MonoBehaviour {

	private AndroidJavaClass _pulginInterface;
	private AndroidJavaObject _currentActivity;
	private static string Package = "com.bridalia.grandamrunner";


	public Action<string> OnGetNumberListener {
		get { return _onGetNumberListener; }
		set { _onGetNumberListener = value; }
	}

	private static ArioLeaderBoardController instance;

	/// <summary>
	/// Creates a new GameObject carrying this component when no instance is stored; Unity runs
	/// Awake during AddComponent, so the plugin is initialized before the getter returns.
	/// </summary>
	public static ArioLeaderBoardController Instance{
		get{ 
			if (instance == null) {

				GameObject instanceObject = new GameObject ("UnityTestObject");
				instance = instanceObject.AddComponent<ArioLeaderBoardController>();
			}
			return instance;	
		}

	}

	void Awake()
	{

		Debug.Log ("UNITY TEST JAVA CLASS - CURRENT AVTIVITY IS DONE");
		InitializePlugin ();

		DontDestroyOnLoad (this.gameObject);
	}

	public void InitializePlugin ()
	{
		
		Debug.Log ("Object Created and JAva calsses are iniotiated " + Package);
		AndroidJNI.AttachCurrentThread ();	
			
				_pulginInterface = new AndroidJavaClass (Package);
				
				
					Debug.Log ("END OF SET ArioLeaderBoard JAVA OBJECT");
		
				
	}

	public void GetNumber ()
	{
			if(_pulginInterface!=null){
		// The GameObject name and the method name are passed as plain strings, so renaming either
		// changes what the Java side is given as its reply target.
		_pulginInterface.CallStatic ("getNumber",gameObject.name,"OnGetNumberJavaListener");	
			}else{
				Debug.Log (" Test Object in Unity is Null");
			}
		Debug.Log ("Get Number Function is Clled from Unity Plugin in UNITY");
	}


	/// <summary>
	/// Static, so a listener set through OnGetNumberListener is shared by every instance.
	/// </summary>
	static Action<string> _onGetNumberListener;
	void OnGetNumberJavaListener(string javaResponse)
	{
		Debug.Log("UNITY OnShowAdFinishedJavaListener() " + javaResponse);

		if (_onGetNumberListener != null) {
			_onGetNumberListener(javaResponse);
		}
	}

	public void IsStorePackageInstalled ()
	{
		print ( ArioGameService.Instance.IsStorePackageInstalled() ?" STORE INSTALLED " :"STORE NOT INSTALLED" );
		
	}

	public void SignIn ()
	{
	
		// The handler is assigned before SignIn so it is already in place when the service reports
		// the result.
		ArioGameService.Instance.OnConnectListener = OnConnectListener;
		ArioGameService.Instance.SignIn();
	
	
		
	}

	public void SignOut ()
	{
	
		ArioGameService.Instance.OnDisconnectListener = OnDisconnectListener;
		ArioGameService.Instance.SignOut();
		
		
	}



	void OnDisconnectListener ()
	{

		print ("ARIO SUCCEEFFULLy DISCONNCTED");
	}

	void OnConnectListener (bool isConnected)
	{

		// Leaderboard "21" is opened whether the connection succeeded or failed.
		print ( isConnected ?"ARIO CONNECTED SUCCESSFULLY " : " ARIO CONNECTION FAILED" );
		ShowLeaderboard ("21");
	}

	public void SubmitScoreToLeaderboard (string _chaptername,string leaderboardID, long score)
	{

        // Always submits to leaderboard "21"; the chapter name and leaderboardID arguments are not
        // read.
        ArioGameService.Instance.SubmitScoreToLeaderboard ("21", score);
	}

	public void ShowLeaderboard (string leaderboardID)
	{

		ArioGameService.Instance.ShowLeaderboard (leaderboardID);
	}
}
