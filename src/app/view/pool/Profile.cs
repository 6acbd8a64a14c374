/*
 * Holds a profile name and the emblem bytes found in AssetControl's cache, with a one-line
 * ToString summary.
 */
using System.Collections.Generic;
using UnityEngine;
using Ext.Unity3D.Cdn.WWWFile;

using com.quaretra.project.app.control;

namespace com.quaretra.project.app.view.pool
{
    public class Profile : MonoBehaviour
    {
        public string profileName;
        public byte[] face;

        /// <summary>Shows the texture preloaded for the path.</summary>
        public void UpdateFace(DownloadPath path)
        {
            // Null when the path was not preloaded.
            this.face = AssetControl.Textures.GetValueOrDefault(path.path);
        }

        public void UpdateProfileName(string name)
        {
            this.profileName = name;
        }

        public override string ToString()
        {
            // Empty until a name is set, so an unfilled profile prints nothing.
            if (this.profileName == null)
                return string.Empty;

            return string.Format("{0} (emblem {1})", this.profileName, this.face != null ? "loaded" : "missing");
        }
    }
}
