/*
 * Holds one large card's view parameters and the image bytes found for its path in AssetControl's
 * cache; ToString gives a one-line summary for text output.
 */
using System.Collections.Generic;
using UnityEngine;
using Ext.Unity3D.Cdn.WWWFile;

using com.quaretra.project.app.control;
using com.quaretra.project.app.control.based;
using com.quaretra.project.client.model.based.card;

namespace com.quaretra.project.app.view
{
    public class CardLargeView : MonoBehaviour
    {
        public class Params
        {
            public CardControl.Data card;
            public CardGrade grade;
            public int level;
            public DownloadPath imagePath;
        }

        public Params data;
        public byte[] image;

        public void Refresh(Params data)
        {
            this.data = data;
            // Null when the path was not preloaded.
            this.image = AssetControl.Textures.GetValueOrDefault(data.imagePath.path);
        }

        public override string ToString()
        {
            // Empty before Refresh, so output that skips empty text skips this view.
            if (this.data == null)
                return string.Empty;

            // Name, grade and level, e.g. "<name> RARE Lv.1 (image missing)".
            return string.Format("{0} {1} Lv.{2} (image {3})", this.data.card.Name, this.data.grade, this.data.level, this.image != null ? "loaded" : "missing");
        }
    }
}
