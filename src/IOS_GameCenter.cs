using UnityEngine;
using UnityEngine.SocialPlatforms;

#if UNITY_IOS
using UnityEngine.SocialPlatforms.GameCenter;
#endif

public class IOS_GameCenter : MonoBehaviour {
} // class
