/*
 * MovieNormalScene is the "video" scene, which SceneLoader.LoadVideo opens for plain files. The
 * back key returns to "main", and MovieTexture refers to its player.
 */
using CalmeZo.Main.Mutual;
namespace CalmeZo.Scenes.Video
{
    public class MovieNormalScene : SKScene
    {
        public SKNormalMovieTexture MovieTexture;

        public override string SceneName
        {
            get { return "video"; }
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
