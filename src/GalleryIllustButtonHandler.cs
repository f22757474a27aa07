/*
 * Registers ButtonClicked on the Button in Awake; that handler has an empty body, so clicks do
 * nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GalleryIllustButtonHandler : MonoBehaviour
{
    GameObject stretchedImage;
    private Button button;

    void Awake()
    {
        button = GetComponent<Button>();
        button.onClick.AddListener(ButtonClicked);
    }

    void ButtonClicked()
    {
    }
}
