/*
 * Asks an Android Java class, through Unity's Java bridge, whether the device is rooted, and
 * returns its boolean answer.
 */
using UnityEngine;

namespace Selberix
{
    public class PLSecurity
    {

        public PLSecurity()
        {
        }

		//핸드폰 루팅 감지.
        public static bool isRootingStatus()
        {
			AndroidJavaClass jc = new AndroidJavaClass("com.selberix.security.SecurityRootingCheck");
			return jc.CallStatic<bool>("RootingCheck");
        }
    }
}
