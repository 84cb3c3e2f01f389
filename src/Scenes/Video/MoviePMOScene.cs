/*
 * MoviePMOScene is the "pmovideo" scene, which opens for PMO files. It relies on the base scene
 * behaviour, and the back key loads "main".
 */
using CalmeZo.Main.Mutual;
using UnityEngine;

namespace CalmeZo.Scenes.Video
{
    public class MoviePMOScene : SKScene
    {
        public override string SceneName
        {
            get { return "pmovideo"; }
        }

        public override void OnPreScene()
        {
           LoadScene("main");
        }

        protected override void Start()
        {
            base.Start();
        }
    }
}
