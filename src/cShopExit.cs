using UnityEngine;

/// <summary>
/// Restores the equipped character on the results model and the main character's shader on leaving
/// the shop.
/// </summary>
public class cShopExit : MonoBehaviour
{
    public c3DMenuCharacter m_ResultsCharacter;

    public void OnShopExit()
    {

        // Reset back to the character equipped
        if (m_ResultsCharacter != null)
        {
            // false is passed as the second argument to ChangeCharacter.
            m_ResultsCharacter.ChangeCharacter(cSaveDataComponent_Player.GetInstance().GetSaveData().GetEquippedCharacter(), false);
        }

        // Reset the main character back to what we expect
        cGameManager.GetInstance().SetMainCharacterShader();
    }
}
