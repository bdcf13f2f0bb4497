// Stand-in for the battle engine's debug drawing on the Unity side (CommonAI.ZoneClient); not the engine. Nothing is drawn: the shapes asked for are kept.
using System.Collections.Generic;
using UnityEngine;

namespace CommonAI.ZoneClient
{
    /// <summary>
    /// Debug shapes of the battle view (attack arcs, guard and body circles). There is no renderer:
    /// the last shapes asked for are kept in Shapes.
    /// </summary>
    public static partial class GLGizmos
    {
        /// <summary>A shape asked for: an arc (Angle &lt; 360) or a full circle.</summary>
        public partial struct Shape
        {
            public Vector3 Center;
            public float Direction;
            public float Radius;
            public float Angle;
            public Color Color;
        }

        /// <summary>How many shapes are kept; older ones are dropped.</summary>
        public const int MAX_SHAPES = 256;

        private static readonly List<Shape> s_Shapes = new List<Shape>();

        /// <summary>An arc of angleDeg degrees around the transform's facing.</summary>
        public static void DrawArc(Transform trans, float radius, float angleDeg, Color color)
        {
            Shape s = new Shape();
            s.Center = trans.position;
            s.Direction = trans.eulerAngles.y;
            s.Radius = radius;
            s.Angle = angleDeg;
            s.Color = color;
            Add(s);
        }

        /// <summary>A full circle around center.</summary>
        public static void DrawSphere(Vector3 center, float radius, Color color)
        {
            Shape s = new Shape();
            s.Center = center;
            s.Radius = radius;
            s.Angle = 360;
            s.Color = color;
            Add(s);
        }

        private static void Add(Shape s)
        {
            if (s_Shapes.Count >= MAX_SHAPES)
            {
                s_Shapes.RemoveAt(0);
            }
            s_Shapes.Add(s);
        }
    }
}
