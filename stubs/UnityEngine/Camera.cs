// Stand-in for the game engine's Camera (UnityEngine): no rendering, only the mapping of screen pixels onto its view.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        float aspectSet;
        public float fieldOfView = 60, orthographicSize = 5;
        public bool orthographic;

        public float aspect
        {
            get { return aspectSet > 0 ? aspectSet : (float)Screen.width / Screen.height; }
            set { aspectSet = value; }
        }

        public static Camera main
        {
            get
            {
                foreach (GameObject g in Engine.Objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                    {
                        Camera c = g.GetComponent<Camera>();
                        if (c && c.enabled)
                            return c;
                    }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Math.PI / 360) * p.z;
            return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, p.z);
        }

        /// <summary>
        /// The view always fills the screen, with no viewport rect or clip planes; the ray starts
        /// 0.3 out, Unity's default near plane.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f));
            return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
        }
    }
}
