// Stand-in for Anima2D's SpriteMesh, SpriteMeshInstance and SpriteMeshAnimation (Anima2D): an instance shows one
// sprite mesh in a color; an animation picks which of its frames the instance on the same object shows.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMesh : ScriptableObject { }

    public class SpriteMeshInstance : MonoBehaviour
    {
        public SpriteMesh spriteMesh;
        public Color color = Color.white;
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }

    public class SpriteMeshAnimation : MonoBehaviour
    {
        public SpriteMesh[] frames = new SpriteMesh[0];
        int m_Frame;
        SpriteMeshInstance m_Instance;

        public SpriteMeshInstance cachedSpriteMeshInstance
        {
            get { if (m_Instance == null) m_Instance = GetComponent<SpriteMeshInstance>(); return m_Instance; }
        }

        public int frame
        {
            get { return m_Frame; }
            set
            {
                m_Frame = frames != null && frames.Length > 0 ? Mathf.Clamp(value, 0, frames.Length - 1) : value;
                var inst = cachedSpriteMeshInstance;
                if (inst != null && frames != null && m_Frame >= 0 && m_Frame < frames.Length) inst.spriteMesh = frames[m_Frame];
            }
        }
    }
}
