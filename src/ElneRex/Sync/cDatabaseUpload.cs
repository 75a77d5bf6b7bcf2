/*
 * A MonoBehaviour that forwards a database upload request to the social player manager.
 */
using ElneRex.FFSocial;
using ElneRex.Sync;
using UnityEngine;

namespace ElneRex.Sync
{
    public class cDatabaseUpload : MonoBehaviour
    {
        public void TriggerDatabaseUpload()
        {
            // Both singletons must exist; if either is missing, the request is silently dropped.
            if (cFFDatabaseController.GetInstance() == null || cSocialPlayerManager.GetInstance() == null) { return;}

            cSocialPlayerManager.GetInstance().RequestDatabaseUpload();
        }
    }
}
