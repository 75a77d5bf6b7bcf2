/*
 * A MonoBehaviour that asks the store manager to restore purchases, and does nothing when no
 * manager instance exists.
 */
using ElneRex.Store;
using UnityEngine;
using UnityEngine.UI;

public class cRestorePurchases : MonoBehaviour
{
    public void StartResorePurchases()
    {
        if (cFatStoreManager.GetInstance() != null)
        {
            cFatStoreManager.GetInstance().RestorePurchases();
        }
    }
}
