using UnityEngine;
using UnityEngine.UI;


public class CallAppiraterU : MonoBehaviour {
 
 #if UNITY_IOS && !UNITY_EDITOR	
// The function bridged from Objective-C
    [System.Runtime.InteropServices.DllImport("__Internal")] static extern void _StartLookup(string service, string domain);
#endif

#if UNITY_IOS && !UNITY_EDITOR
[System.Runtime.InteropServices.DllImport("__Internal")] static extern void _rateRTB();
#endif

#if UNITY_IOS && !UNITY_EDITOR
[System.Runtime.InteropServices.DllImport("__Internal")] static extern void _didSignificantEvent();
#endif

     void Start()
            {
                #if UNITY_IOS && !UNITY_EDITOR
                if( Application.platform == RuntimePlatform.IPhonePlayer )
                {
                    _StartLookup("_daap._tcp", "local");
                }
                #endif

                Debug.Log("CallAppiraterU init");
            }


		public void rateRTB()
        {
			#if UNITY_IOS && !UNITY_EDITOR
			
            _rateRTB();
			#endif	

			
        }

        public void didSignificantEventForRate()
        {	
        }

        public void init()
        {	
        }

  // Update is called once per frame
  void Update () {
  
  }	
}
