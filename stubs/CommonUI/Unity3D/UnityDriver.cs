// Stand-in for CommonUI's Unity driver (CommonUI_Unity3D.Impl.UnityDriver): the platform driver the game binds its canvas to; the frame itself runs from CommonUI.UIDriver.Update.
using System;
using CommonUI.Display;
using CommonUI.Gemo;

namespace CommonUI_Unity3D.Impl
{
    public partial class UnityDriver : Driver
    {
        private static string sTestDataPath;

        /// <summary>Makes the driver (the one Driver.Instance) if there is none.</summary>
        public static void SetDirver()
        {
            if (!(sInstance is UnityDriver))
            {
                Canvas bound = sInstance == null ? null : sInstance.BoundCanvas;
                UnityDriver d = new UnityDriver();
                d.mCanvas = bound;
                sInstance = d;
            }
        }

        /// <summary>The driver; made on first use (the stage reads it before the game calls SetDirver).</summary>
        public static UnityDriver UnityInstance
        {
            get
            {
                SetDirver();
                return (UnityDriver)sInstance;
            }
        }

        /// <summary>Folder of test UI resources (kept).</summary>
        public static void SetTestDataPath(string path)
        {
            sTestDataPath = path;
        }

        /// <summary>Drops the driver; Driver.Instance makes a plain one afterwards.</summary>
        public static void Dispose()
        {
            if (sInstance is UnityDriver)
            {
                sInstance = null;
            }
        }

        /// <summary>Stage scale (kept).</summary>
        public Point2D ScaleData { get; set; }

        /// <summary>Whether image paths are redirected to the game's resource folder (kept).</summary>
        public bool RedirectImage { get; set; }

        /// <summary>Called by the game's MonoBehaviour each frame. The UI frame runs in CommonUI.UIDriver.Update, which the start calls.</summary>
        public void Update()
        {
        }

        public void LateUpdate()
        {
        }

        /// <summary>Would paint the bound canvas; nothing is drawn.</summary>
        public void OnPostRender()
        {
            if (mCanvas != null)
            {
                mCanvas.onPaint(new Graphics());
            }
        }
    }
}
