/*
 * Movie3DScene is the "sbsvideo" scene, which SceneLoader opens for 3D files. It uses the base
 * scene behaviour, and the back key returns to "main".
 */
using CalmeZo.Main.Mutual;
using CalmeZo.Systems.Vedio;
using UnityEngine;

namespace CalmeZo.Scenes.Video
{
    public class Movie3DScene : SKScene
    {

        public override string SceneName
        {
            get { return "sbsvideo"; }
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
