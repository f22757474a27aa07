/*
 * Small particle and transform helpers. One restarts all child particle systems a frame after the
 * object is enabled, and one deactivates or destroys its object once its particles die. The others
 * face a target or the current camera, spin at a fixed rate, or scroll a material's texture
 * offset.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CFX_ShurikenThreadFix : MonoBehaviour
{
    ParticleSystem[] systems;

    void OnEnable()
    {
        systems = GetComponentsInChildren<ParticleSystem>();
        foreach (var item in systems)
        {
            // Stopping and clearing now, then playing after one yielded frame, restarts every
            // child system from empty.
            item.Stop(true);
            item.Clear(true);
        }

        StartCoroutine("WaitFrame");
    }

    IEnumerator WaitFrame()
    {
        yield return null;
        foreach (var item in systems)
        {
            item.Play(true);
        }
    }
}


[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            // Checks twice a second. IsAlive(true) includes child systems, so the object goes only
            // when all of them have finished.
            yield return new WaitForSeconds(0.5f);
            if (!this.GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate)
                {
                    this.gameObject.SetActive(false);
                }
                else
                    GameObject.Destroy(this.gameObject);
                break;
            }
        }
    }
}

public class LookAtBehaviour : MonoBehaviour
{
    public Transform Target;

    void Start()
    {

    }

    void Update()
    {
        if (Target != null)
            transform.LookAt(Target);
    }
}

public class LookAtCameraBehaviour : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        Camera cam = Camera.main;
        if (cam == null)
            return;

        // Uses the object's own height, so it turns only around Y toward the camera.
        transform.LookAt(new Vector3(cam.transform.position.x, transform.position.y, cam.transform.position.z));
    }
}

public class RotateBehaviour : MonoBehaviour
{
    public Vector3 RotationAmount;

    void Start()
    {

    }

    void Update()
    {
        // Scaling by frame time makes RotationAmount degrees per second on each axis.
        transform.Rotate(RotationAmount * Time.deltaTime);
    }
}

public class ScrollBehaviour : MonoBehaviour
{
    public int materialIndex = 0;
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_MainTex";

    Vector2 uvOffset = Vector2.zero;
    void LateUpdate()
    {
        // The offset keeps growing while the renderer is disabled, so scrolling resumes at the
        // advanced position.
        uvOffset += (uvAnimationRate * Time.deltaTime);
        if (GetComponent<Renderer>().enabled)
        {
            GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
