/*
 * Drives one loaded character model: it shows and hides the model by toggling every renderer and
 * collider, and plays its animations with matching sound. Show subscribes Update to the context's
 * per-frame callback and Hide removes it, so Update runs only while the model is shown.
 * PlayAnimotion is the single entry point for all clips. Update watches play-once clips marked
 * ToIdle and, once they stop, switches to the looping idle clip. Poses are picked at random
 * without immediate repeats, and actions follow a fixed rotation.
 */
using CalmeZo.Systems;
using UnityEngine;
using System;
namespace CalmeZo.Systems.Chumlies
{
    public class Chumly
    {
        private IContext context;

        private IChumlyAudioPlayer chumlyAudioPlayer;

        private GameObject fbx;

        private Animation fbxAnimotion;

        private Renderer GroundRenderer;

        private MonoBehaviourLifeCycleHandler OnUpdateHandler;

        private ChumlyAnimotionConfig currentAnimotion;

        /// <summary>
        /// The first Show sets this, so the start clip plays once per Chumly unless
        /// ShouldPlayStartAnimotionOnShow asks for it on every Show.
        /// </summary>
        private bool IsEverPlayStartAnimotion = false;

        private bool ShouldPlayStartAnimotionOnShow;
        private int curretActionIndex = 0;
        /// <summary>
        /// -1 lets any pose be chosen first; after that it blocks the previous pose.
        /// </summary>
        private int lastPoseIndex = -1;
        //玩耍时动作随机,不重复

        public Chumly(IContext context, ChumlyAssetbundle chumlyAssetbundle, IChumlyAudioPlayer chumlyAudioPlayer)
        {
            this.context = context;
            this.chumlyAssetbundle = chumlyAssetbundle;
            this.chumlyAudioPlayer = chumlyAudioPlayer;
            this.fbx = chumlyAssetbundle.Fbx;
            this.fbxAnimotion = fbx.animation;
            this.GroundRenderer = chumlyAssetbundle.GroundRenderer;

            this.OnUpdateHandler = new MonoBehaviourLifeCycleHandler(this.Update);
            // The flag is read once here, so later changes to the host flag don't affect this
            // instance.
            this.ShouldPlayStartAnimotionOnShow = CalmeZo.Daos.InteropServices.InteropServicesProxy.Instance.isPlayStartAnimotion;
        }

        public Transform transform
        {
            get { return this.fbx.transform; }
        }
        public int MarkID
        {
            get { return this.chumlyAssetbundle.chumlyInfo.markerId; }
        }
        public ChumlyAssetbundle chumlyAssetbundle
        {
            get;
            private set;
        }
        public bool IsShow { get; private set; }

        /// <summary>
        /// Idle is Loop, so after the switch to it this check stays false until another ToIdle clip
        /// is played.
        /// </summary>
        private void Update()
        {		
            //Is To Idle and current animotion stoped,then stop and play idel animiotion.
            if (currentAnimotion.WrapMode == ChumlyAnimotionWrapMode.ToIdle && !fbxAnimotion.isPlaying)
            {
                //clear ground when next animotion stoped.
                if (GroundRenderer != null)
                {
                    GroundRenderer.enabled = false;
                    // Nulling the field means the ground is hidden only after the first ToIdle
                    // clip ends.
                    GroundRenderer = null;
                }
                this.PlayAnimotion(chumlyAssetbundle.IdleAnimotion);
            }
        }
        //在chumlyAssetbundle加载完成之后被调用，chumly被实例化完成
        public void Show()
        {

            if (IsShow)
                return;
            if (this.fbx == null)
                return;
            // The handler is added only after the IsShow guard, so it is not added twice.
            context.OnUpdate += OnUpdateHandler;

            SetEnabled(true);

            //Start animotion is playing following evets(if register in OnUpdate);
            if (this.ShouldPlayStartAnimotionOnShow || !this.IsEverPlayStartAnimotion)
            {
                IsEverPlayStartAnimotion = true;
                PlayAnimotion(chumlyAssetbundle.StartAnimotion);
            }
        }
        public void Hide()
        {
            if (!IsShow)
                return;
            context.OnUpdate -= OnUpdateHandler;

            SetEnabled(false);
        }
        //玩的动作要求是随机的且不能重复出现
        public void PlayPose()
        {
            System.Random r = new System.Random();
            int maxIndex = chumlyAssetbundle.PoseAnimotions.Length-1;
            // With four poses maxIndex is 3 and index falls in 0..3; if it equals the last pose it
            // is drawn again, so two calls in a row never pick the same pose.
            int index = r.Next(0,maxIndex + 1);

            while (index == this.lastPoseIndex){
                index = r.Next(maxIndex + 1);
            }
            //设定新的数值
            this.lastPoseIndex = index;
            ChumlyAnimotionConfig config = chumlyAssetbundle.PoseAnimotions[this.lastPoseIndex];
            PlayAnimotion(config);

        }

        public void PlayAction()
        {
            ChumlyAnimotionConfig config = chumlyAssetbundle.ActionAnimotions[curretActionIndex];
            // The index advances cyclically: with three actions it goes 0, 1, 2, 0.
            curretActionIndex = (curretActionIndex + 1) % chumlyAssetbundle.ActionAnimotions.Length;
            PlayAnimotion(config);
        }

        private void PlayAnimotion(ChumlyAnimotionConfig config)
        {
            currentAnimotion = config;
            // Stopping first ends the previous clip before the new one starts.
            fbxAnimotion.Stop();
            // ToEnd and ToIdle both play once; Update handles the difference by moving only ToIdle
            // clips on to idle.
            fbxAnimotion.wrapMode = currentAnimotion.WrapMode == ChumlyAnimotionWrapMode.Loop ? WrapMode.Loop : WrapMode.Once;
            fbxAnimotion.Play(currentAnimotion.Name);
            // NONE plays no sound.
            switch (config.AudioSourceType)
            {
                case ChumlyAnimotionAudioSourceType.Assetbundle:
                    chumlyAudioPlayer.PlayAudio(currentAnimotion.Audio);
                    break;
                case ChumlyAnimotionAudioSourceType.System:
                    chumlyAudioPlayer.PlayMusic();
                    break;
            }
        }

        private void SetEnabled(bool enable)
        {
            this.IsShow = enable;
            // Passing true includes inactive children, the same way ChumlyAssetbundle hid them
            // after loading.
            Renderer[] renderers = fbx.GetComponentsInChildren<Renderer>(true);
            foreach (Renderer r in renderers)
            {
                r.enabled = enable;
            }
            Collider[] cols = fbx.GetComponentsInChildren<Collider>(true);
            foreach (Collider c in cols)
            {
                c.enabled = enable;
            }

        }
    }
}
