using System;
using System.Collections.Generic;

using CalmeZo.Models;
using UnityEngine;

namespace CalmeZo.Daos.InteropServices
{
    class EditorInteropServices : IInteropServices
    {
        private ChumlyAudioInfo _chumlyAudioInfo;
        /// <summary>
        /// Holds fifteen entries, and getSources relies on that count. Asking GetRange for more
        /// entries than the list holds throws ArgumentException.
        /// </summary>
        private List<SourceInfo> datas;

        public EditorInteropServices()
        {
            List<SourceInfo> source = new List<SourceInfo>();
            // The first three entries have file names containing "SBS_" or "PMO_", so every
            // filtered slice drops them.
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "SBS_VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_01.png", "SHIYUE", "PMO_VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_02.png", "SPEED", "PMO_Furious01.mp4"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_01.png", "SHIYUE", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_02.png", "SPEED", "Furious01.mp4"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_01.png", "SHIYUE", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_02.png", "SPEED", "Furious01.mp4"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_00.png", "TESHU", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_01.png", "SHIYUE", "VuforiaSizzleReel_1.m4v"));
            source.Add(new SourceInfo("file://" + Application.dataPath + "/Editor/Videos/film_02.png", "SPEED", "Furious01.mp4"));
            // The list is stored once and reused by every getSources call.
            datas = source;
        }

        public ChumlyAudioInfo getChumlyAudio()
        {
            if (_chumlyAudioInfo == null)
            {
                _chumlyAudioInfo = new ChumlyAudioInfo();
                string root = "file://" + Application.streamingAssetsPath;
                _chumlyAudioInfo.DanceAudio = root + "/wonderboy.mp3";
                _chumlyAudioInfo.LoveLivePoseAudio = root + "/C_Pose01.mp3";
                _chumlyAudioInfo.DaojianPoseAudio = root + "/C_Pose02.mp3";
            }
            return _chumlyAudioInfo;
        }

        public string getChumlyInChinema()
        {
            return "file://" + Application.dataPath + "/Editor/ChumlyInfo/LoveLiveSwimsuit/HANAYO.assetbundle";
        }

        public bool isPlayStartAnimotion
        {
            get { return false; }
        }

        /// <summary>
        /// GetRange returns a new list that holds the same SourceInfo objects. For example, Cenima
        /// takes fifteen entries and the filter removes the first three, leaving twelve;
        /// LocalCenima takes ten and leaves seven. An unknown type returns the first entry rather
        /// than null.
        /// </summary>
        public List<SourceInfo> getSources(SourceType type)
        {
            switch (type)
            {
                case SourceType.Video:
                    return datas.GetRange(0, 15);
                case SourceType.LocalVideo:
                    return datas.GetRange(0, 10);
                case SourceType.Cenima:
                    return videoFilter(datas.GetRange(0, 15));
                case SourceType.LocalCenima:
                    return videoFilter(datas.GetRange(0, 10));
                case SourceType.Game:
                    return datas.GetRange(0, 12);
                default:
                    return datas.GetRange(0, 1);

            }
        }

        /// <summary>
        /// Applies the same rule as the Android filter: any name containing "SBS_" or "PMO_" is
        /// skipped, case-sensitively.
        /// </summary>
        private static List<SourceInfo> videoFilter(List<SourceInfo> source)
        {
            List<SourceInfo> result = new List<SourceInfo>();
            foreach (var item in source)
            {
                if (item.File.IndexOf("SBS_") > -1 || item.File.IndexOf("PMO_") > -1)
                {
                    continue;
                }
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Does nothing in the editor.
        /// </summary>
        public void openGame(string identity)
        {

        }

        public ChumlyGroupInfo[] getChumlyGroups()
        {
            string chumlyRoot = "file://" + Application.dataPath + "/Editor/Chumly/";


            ChumlyGroupInfo gp0 = new ChumlyGroupInfo();
            gp0.groupId = 6;
            gp0.sceneAssetBundle = "file://" + Application.dataPath + "/Editor/Dreamland/MYC.assetbundle";
            ChumlyInfo[] gci0 = new ChumlyInfo[]
            {
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/ERI_Y.assetbundle",9,6,false,"ERI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/HANAYO.assetbundle",10,6,false,"HANAYO"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/HONOKA.assetbundle",11,6,false,"HONOKA"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/KOTORI.assetbundle",12,6,false,"KOTORI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/MAKI.assetbundle",13,6,false,"MAKI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/NICO.assetbundle",14,6,false,"NICO"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/NOZOMI.assetbundle",15,6,false,"NOZOMI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/RIN.assetbundle",16,6,false,"RIN"),
                new ChumlyInfo(chumlyRoot+"LoveLiveSwimsuit/UMI.assetbundle",17,6,false,"UMI"),
                new ChumlyInfo(string.Empty,30,6,true,"GROUP")
            };
            gp0.children = gci0;
            ChumlyGroupInfo gp1 = new ChumlyGroupInfo();
            // This group, with id 7, uses the ROOM scene bundle.
            gp1.groupId = 7;
            gp1.sceneAssetBundle = "file://" + Application.dataPath + "/Editor/Dreamland/ROOM.assetbundle";
            // Holds eight character bundles and then one last entry with an empty path and true
            // for its boolean argument.
            ChumlyInfo[] gci1 = new ChumlyInfo[]
            {
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/ERI.assetbundle",0,7,false,"ERI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/HANAYO.assetbundle",1,7,false,"HANAYO"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/HONOKA.assetbundle",2,7,false,"HONOKA"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/KOTORI.assetbundle",3,7,false,"KOTORI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/MAKI.assetbundle",4,7,false,"MAKI"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/NICO.assetbundle",5,7,false,"NICO"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/RIN.assetbundle",7,7,false,"RIN"),
                new ChumlyInfo(chumlyRoot+"LoveLiveCheerleaders/UMI.assetbundle",8,7,false,"UMI"),
                new ChumlyInfo(string.Empty,29,7,true,"GROUP")
            };
            gp1.children = gci1;

            ChumlyGroupInfo gp2 = new ChumlyGroupInfo();
            gp2.groupId = 9;
            gp2.sceneAssetBundle = "file://" + Application.dataPath + "/Editor/Dreamland/SCHOOL.assetbundle";
            ChumlyInfo[] gci2 = new ChumlyInfo[] 
            {
                new ChumlyInfo(chumlyRoot+"ChongNiang/CN.assetbundle",18,9,false,"CN")
            };
            gp2.children = gci2;
            // The returned array holds a single group, gp1, so callers see one group with nine
            // children.
            return new ChumlyGroupInfo[] 
            {
                gp1,
            };
        }

        public MainDomainCommand getMainDomainCommand()
        {
            // Always returns a new non-null command with MainCommand "AR" and SubCommand "S", so
            // the null case that can occur on Android never comes up in the editor.
            return new MainDomainCommand() { MainCommand = "AR", SubCommand = "S" };
        }

        /// <summary>
        /// Does nothing in the editor.
        /// </summary>
        public void quit()
        {
        }
    }
}
