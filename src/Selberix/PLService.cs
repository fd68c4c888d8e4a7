/*
 * Holds two parameterless callbacks, one for sign-in completion and one for sign-in failure.
 */
using UnityEngine;

namespace Selberix
{
    public class PLService
    {
        public System.Action OnSignInCompleted;
        public System.Action OnSignInFailed;

        public PLService()
        {

        }
    }
}
