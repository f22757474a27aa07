/*
 * Sets its Image to the Filled type and makes a click destroy its own GameObject immediately.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StretchedImageHandleScript : MonoBehaviour
{
    public void Awake()
    {
        GetComponent<Image>().type = Image.Type.Filled;
        GetComponent<Button>().onClick.AddListener(ButtonPressed);
    }

    void ButtonPressed()
    {
        DestroyImmediate(this.gameObject);
    }
}
