using UnityEngine;


/// <summary>
/// Both Unity callbacks are empty, so adding this component changes no behaviour.
/// </summary>
public class GameState : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
