/*
 * LoadingScene drives the loading screen's tips and spinner on either a VR canvas or a normal
 * canvas. SetVRMode or SetNormalMode destroys the other canvas, picks the one to draw on, starts a
 * coroutine that shows a random tip every TipsRollInterval seconds, and enables the spinner. After
 * that, Update turns the spinner each frame. The tips come from a fixed list of ten strings.
 */
using System;
using System.Collections;
using UnityEngine;

namespace CalmeZo.Scenes.Support
{
    public class LoadingScene : MonoBehaviour
    {
        public VRModeCanvas VRModeCanvas;

        public NormalModeCanvas NormalModeCanvas;

        public float TipsRollInterval = 5f;

        public int ProgressSpeed = 5;

        private static string[] TIPS = new[] {
            "准星乱飘时，尝试清理手机运行软件。",
            "功能选择界面选中复位按钮可使准星回归中心位置。",
            "选中虚拟电影院两侧的广告图可以播放广告视频。",
            "对准虚拟电影院两侧的门可以退出。",
            "在虚拟影院看电影时有电影伴侣，可以在同人界面设置你喜欢的伴侣。",
            "同时按住同人卡的两个按钮可以进入神秘场景。",
            "选中本地视频按钮可以观看你手机上的视频。",
            "把你本地的视频修改为SBS_xx.mp4(如SBS_Speed.mp4)可以进入3D观看模式。",
            "把你本地的视频修改为PMO_xx.mp4(如PMO_Speed.mp4)可以进入全景观看模式。",
            "其实，还有很多小彩蛋呢，你发现了吗？"
        };

        private ICanvas currentCanvas;

        private bool isStartRunning = false;

        private int lastTipsIndex = 0;

        public void SetVRMode()
        {
            
            // DestroyImmediate removes the unused canvas at once, so only the chosen one is ever
            // visible.
            NormalModeCanvas.DestroyCanvas();
            this.currentCanvas = VRModeCanvas;
            StartCoroutine(RollTips());
            isStartRunning = true;
        }

        public void SetNormalMode()
        {
            VRModeCanvas.DestroyCanvas();
            this.currentCanvas = NormalModeCanvas;
            StartCoroutine(RollTips());
            isStartRunning = true;
        }

        private void SetRandomTip()
        {
            var r = new System.Random();
            var max = TIPS.Length;
            var index = r.Next(0, max);
            // The tip is re-rolled until it differs from the last one shown. lastTipsIndex starts
            // at 0, so the first tip is never the first entry.
            while (index == this.lastTipsIndex)
            {
                index = r.Next(0, max);
            }
            this.lastTipsIndex = index;
            currentCanvas.SetRollTips(TIPS[index]);
        }

        private IEnumerator RollTips()
        {
            while (true)
            {
                SetRandomTip();
                yield return new WaitForSeconds(TipsRollInterval);
            }
        }

        private int rotaion;
        void Update()
        {
            if (isStartRunning)
            {
                SetProgress();
            }
        }

        private void SetProgress()
        {
            rotaion -= ProgressSpeed;
            // The C# remainder keeps the dividend's sign, so the angle stays between -355 and 0.
            // The spinner turns ProgressSpeed degrees per frame, so its speed follows the frame
            // rate.
            rotaion = rotaion % 360;
            currentCanvas.SetProgressRotaion(rotaion);
        }
    }

}
