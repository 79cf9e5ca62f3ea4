/*
 * Button handler that loads the scene named 12 when Go is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buttton : MonoBehaviour
{

    public void Go()
    { 
        Application.LoadLevel("12");
    }
}
