/*
 * Exposes an inspector field for an identity pool id; Start only fetches the GameStateManager
 * singleton.
 */
using UnityEngine;

public class CognitoManager : MonoBehaviour
{
    private string statusMessage = string.Empty;

    public string IdentityPoolId = string.Empty;
  
    private void Awake()
    {
         
    }

    private void Start()
    {
        GameStateManager.GetInstance();
    }
}
