// Stand-ins for the outside packages that the game's scripts import, which no registry serves:
// Anima2D's sprite meshes, UnityChan's spring bones (no physics) and the UI extensions' ScrollSnap.
using UnityEngine;

namespace Anima2D
{
    public class SpriteMesh : Object { }

    public class SpriteMeshInstance : Component
    {
        public SpriteMesh spriteMesh;
        public Color color = new Color(1f, 1f, 1f);
        public Material sharedMaterial;
    }
}

namespace UnityChan
{
    public class SpringManager : MonoBehaviour
    {
        public Transform actorPosition;
    }

    public class SpringBone : MonoBehaviour
    {
        public float stiffnessForce = 0.01f;
    }
}

namespace UnityEngine.UI.Extensions
{
    public class ScrollSnap : MonoBehaviour
    {
        public delegate void PageSnapChange(int page);
        public event PageSnapChange onPageChange;

        public void ChangePage(int page)
        {
            if (onPageChange != null) onPageChange(page);
        }
    }
}
