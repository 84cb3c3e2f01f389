/*
 * Connects the app to a Java class on Android through static calls and turns the pipe- and
 * semicolon-delimited strings that class returns into model objects. Every member goes through one
 * shared AndroidJavaClass. That class is created the first time it is needed. getSources and
 * getChumlyGroups split the returned text into records on '|' and into fields on ';'. Audio paths
 * are built once per instance from the streaming assets folder and then reused.
 */
using System;
using System.Collections.Generic;

using CalmeZo.Models;
using UnityEngine;

namespace CalmeZo.Daos.InteropServices
{
    class AndroidInteropServices : IInteropServices
    {
        /// <summary>
        /// Static, so every instance shares one Java class handle; only the java property assigns
        /// it.
        /// </summary>
        private static AndroidJavaClass _java;
        /// <summary>
        /// Filled on the first getChumlyAudio call, after which the same object is returned, so
        /// changes a caller makes to it are seen by later callers.
        /// </summary>
        private ChumlyAudioInfo _chumlyAudioInfo;

        /// <summary>
        /// Creates the wrapper on first access and reuses it afterwards; there is no locking around
        /// the null check.
        /// </summary>
        private static AndroidJavaClass java
        {
            get
            {
                if (_java == null)
                {
                    _java = new AndroidJavaClass("com.melrovia.vr.InteropService");
                }
                return _java;
            }
        }

        public bool isPlayStartAnimotion
        {
            get
            {
                return java.CallStatic<bool>("isPlayStartAnimotion");
            }
        }

        public ChumlyAudioInfo getChumlyAudio()
        {
            if (_chumlyAudioInfo == null)
            {
                _chumlyAudioInfo = new ChumlyAudioInfo();
                string root = Application.streamingAssetsPath;
                _chumlyAudioInfo.DanceAudio = root + "/wonderboy.mp3";
                _chumlyAudioInfo.LoveLivePoseAudio = root + "/C_Pose01.mp3";
                _chumlyAudioInfo.DaojianPoseAudio = root + "/C_Pose02.mp3";
            }
            return _chumlyAudioInfo;
        }

        public string getChumlyInChinema()
        {
            return java.CallStatic<string>("getCinemaActor");
        }

        /// <summary>
        /// The Cenima cases make the same Java call as their Video counterparts and then filter the
        /// result. An unknown type returns null rather than an empty list, so callers must check
        /// for it.
        /// </summary>
        public List<SourceInfo> getSources(SourceType type)
        {
            switch (type)
            {
                case SourceType.Video:
                    return unpackData(java.CallStatic<string>("getVideos"));
                case SourceType.LocalVideo:
                    return unpackData(java.CallStatic<string>("getSdcardVideos"));
                case SourceType.Cenima:
                    return videoFilter(unpackData(java.CallStatic<string>("getVideos")));
                case SourceType.LocalCenima:
                    return videoFilter(unpackData(java.CallStatic<string>("getSdcardVideos")));
                case SourceType.Game:
                    return unpackData(java.CallStatic<string>("getGames"));
                default:
                    return null;
            }
        }

        private static List<SourceInfo> videoFilter(List<SourceInfo> source)
        {
            List<SourceInfo> result = new List<SourceInfo>();
            foreach (var item in source)
            {
                // The match is case-sensitive and can be anywhere in the name. For example,
                // "PMO_Furious01.mp4" is dropped and "Furious01.mp4" is kept. A null File would
                // throw here.
                if (item.File.IndexOf("SBS_") > -1 || item.File.IndexOf("PMO_") > -1)
                {
                    continue;
                }
                result.Add(item);
            }
            return result;
        }

        public void openGame(string identity)
        {
            java.CallStatic("launchApp", identity);
        }

        public ChumlyGroupInfo[] getChumlyGroups()
        {
            // The expected text is records separated by '|', each with at least six ';' fields:
            // bundle, name, marker id, group flag, group id and scene bundle. Null or empty text
            // gives an empty array.
            string source = java.CallStatic<string>("getActviation");
            if (string.IsNullOrEmpty(source))
            {
                return new ChumlyGroupInfo[0];
            }
            string[] actives = source.Split('|');
            int idx = 0;

            var dic = new Dictionary<int, List<ChumlyTemp>>();
            foreach (var item in actives)
            {
                // A record with fewer than six fields throws IndexOutOfRangeException, and a
                // non-numeric id throws FormatException. Only the exact text "1" sets isGroup.
                string[] atts = item.Split(';');
                ChumlyInfo info = new ChumlyInfo();
                info.name = atts[1];
                info.assetBundle = atts[0];
                info.markerId = int.Parse(atts[2]);
                info.isGroup = atts[3] == "1";
                info.groupId = int.Parse(atts[4]);
                // Records that share a group id go into one list in the order they arrive.
                if (!dic.ContainsKey(info.groupId))
                {
                    dic.Add(info.groupId, new List<ChumlyTemp>());
                }
                dic[info.groupId].Add(new ChumlyTemp(atts[5], info));
            }
            // The array has one slot per distinct group id and is filled in the dictionary's
            // enumeration order.
            ChumlyGroupInfo[] result = new ChumlyGroupInfo[dic.Count];

            foreach (var item in dic)
            {
                ChumlyGroupInfo gp = new ChumlyGroupInfo();
                gp.groupId = item.Key;
                int i = 0;
                ChumlyInfo[] children = new ChumlyInfo[item.Value.Count];
                foreach (var temp in item.Value)
                {
                    children[i] = temp.info;
                    i++;
                }
                gp.children = children;
                // The scene bundle comes from the group's first record, and later records' scene
                // fields are ignored. For example, "a;X;3;0;6;S1|b;Y;4;0;6;S2" gives group 6 the
                // scene S1.
                gp.sceneAssetBundle = children.Length == 0 ? string.Empty : item.Value[0].sceneAssetBundle;
                result[idx] = gp;
                idx++;
            }
            return result;
        }

        /// <summary>
        /// Holds a parsed info together with its scene bundle until the records are grouped.
        /// </summary>
        private class ChumlyTemp
        {
            public ChumlyTemp(string sceneAssetBundle,ChumlyInfo info)
            {
                this.sceneAssetBundle = sceneAssetBundle;
                this.info = info;
            }
            public string sceneAssetBundle { get; set; }
            public ChumlyInfo info { get; set; }
        }

        private static List<SourceInfo> unpackData(string source)
        {
            List<SourceInfo> result = new List<SourceInfo>();
            if (string.IsNullOrEmpty(source))
            {
                return result;
            }
            string[] sources = source.Split('|');
            foreach (var item in sources)
            {
                string[] info = item.Split(';');
                // Each record needs at least three fields, which are passed in order to
                // SourceInfo; extra fields are ignored, and fewer fields throw.
                result.Add(new SourceInfo(info[0], info[1], info[2]));
            }
            return result;
        }

        public MainDomainCommand getMainDomainCommand()
        {
            string command = java.CallStatic<string>("getCommandStr");
            // Returns null when Java has no command, so callers must handle a missing command.
            if (string.IsNullOrEmpty(command))
            {
                return null;
            }
            return new MainDomainCommand(command);
        }

        public void quit()
        {
            java.CallStatic("quitUnity");
        }
    }
}
