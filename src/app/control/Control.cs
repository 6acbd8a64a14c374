/*
 * Loads the static lookup tables (locale strings, select-card gifts, groups, artists) from
 * tab-separated files when each class initializes. AssetControl keeps a byte cache of textures
 * keyed by path. ViewControl builds the large-card image path through one method, LargeImagePath,
 * so the preload and the card view agree on it. TrackingControl only writes events to the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Ext.Unity3D.Cdn.WWWFile;

using com.quaretra.project.app.control.based;
using com.quaretra.project.app.view;
using com.quaretra.project.client.model.based.card;

namespace com.quaretra.project.app.control
{
    public static class LocaleControl
    {
        /// <summary>
        /// Column 0 is the numeric ID and column 1 the text; a repeated ID makes ToDictionary throw
        /// while the class initializes.
        /// </summary>
        static Dictionary<int, string> Map = TableControl.Load("locale.tsv", c => c).ToDictionary(c => int.Parse(c[0]), c => c[1]);

        public static string GetString(int id)
        {
            // An unknown ID throws KeyNotFoundException rather than returning null.
            return Map[id];
        }
    }

    public static class SelectCardControl
    {
        public class Data
        {
            public int Code;
            public int Grade;
            public int Level;
            public List<CardControl.Data> CardList;
        }

        /// <summary>
        /// Column 3 lists card codes separated by commas, e.g. "101,102" gives two cards in that
        /// order; a code missing from the card table leaves a null in CardList.
        /// </summary>
        static Dictionary<int, Data> Map = TableControl.Load("select_card.tsv", c => new Data
        {
            Code = int.Parse(c[0]),
            Grade = int.Parse(c[1]),
            Level = int.Parse(c[2]),
            CardList = c[3].Split(',').Select(code => CardControl.Find(short.Parse(code))).ToList()
        }).ToDictionary(d => d.Code);

        public static Data Find(int code)
        {
            // Gives null for an unknown code.
            return Map.GetValueOrDefault(code);
        }
    }

    public static class GroupControl
    {
        public class Data : IComparable<Data>
        {
            public short Code;
            public string ProfileGroupName;
            public DownloadPath EmblemImagePath;

            public int CompareTo(Data other)
            {
                // Ordinal comparison, so uppercase letters sort before lowercase ones.
                return string.CompareOrdinal(this.ProfileGroupName, other.ProfileGroupName);
            }
        }

        public static Dictionary<short, Data> Map = TableControl.Load("group.tsv", c => new Data
        {
            Code = short.Parse(c[0]),
            ProfileGroupName = c[1],
            EmblemImagePath = new DownloadPath(c[2])
        }).ToDictionary(d => d.Code);
    }

    public static class ArtistControl
    {
        public class Data
        {
            public short Code;
            public short GroupCode;
            public bool IsProfileImage;
        }

        public static Dictionary<short, Data> Map = TableControl.Load("artist.tsv", c => new Data
        {
            Code = short.Parse(c[0]),
            GroupCode = short.Parse(c[1]),
            IsProfileImage = c[2] == "1"
        }).ToDictionary(d => d.Code);
    }

    public static class AssetControl
    {
        public const string SOUND_OPENNORMAL = "Sound/OpenNormal";
        public const string SOUND_OPENPREMIUM = "Sound/OpenPremium";
        public const string SOUND_RECIVEWIND = "Sound/ReceiveWind";
        public const string SOUND_CARDRECIEVE = "Sound/CardReceive";
        public const string SOUND_EQUIP = "Sound/Equip";

        /// <summary>
        /// Keyed by the path string, so separate DownloadPath objects with the same path share one
        /// entry; CardLargeView and Profile read it by that key.
        /// </summary>
        public static Dictionary<string, byte[]> Textures = new Dictionary<string, byte[]>();

        /// <summary>
        /// Loads synchronously and runs the callback before returning; paths already cached are
        /// skipped, and if a load throws, the callback is not reached.
        /// </summary>
        public static void PreloadTexture(List<DownloadPath> downloads, Action callback)
        {
            foreach (var download in downloads)
            {
                if (!Textures.ContainsKey(download.path))
                    Textures.Add(download.path, WWWFileLoader.Load(download));
            }
            callback();
        }
    }

    public static class ViewControl
    {
        public static CardLargeView.Params SetCardLarge(CardControl.Data card, CardGrade grade, int level)
        {
            return new CardLargeView.Params { card = card, grade = grade, level = level, imagePath = LargeImagePath(card, grade) };
        }

        public static void ExtractLargeImagePath(List<DownloadPath> list, CardControl.Data card, CardGrade grade)
        {
            // Appends to the caller's list so the paths of several cards can be gathered for one
            // preload.
            list.Add(LargeImagePath(card, grade));
        }

        static DownloadPath LargeImagePath(CardControl.Data card, CardGrade grade)
        {
            // Card 101 at EPIC (2) gives card/large/101_2.png, the key under which the preload
            // stores the bytes that the view then looks up.
            return new DownloadPath(string.Format("card/large/{0}_{1}.png", card.Code, (int)grade));
        }
    }

    public static class TrackingControl
    {
        /// <summary>The analytics service is not rebuilt: the event goes to the log.</summary>
        public static void TrackEvent(string category, string action, string label, string value, string name1, long value1, string name2, long value2, string name3, long value3)
        {
            Debug.Log(string.Join(" ", "TrackEvent", category, action, label, value, name1, value1, name2, value2, name3, value3));
        }
    }
}
