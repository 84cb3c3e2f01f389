/*
 * Contract for a canvas that shows rolling tips, sets a progress rotation and destroys itself.
 */
using UnityEngine;
namespace CalmeZo.Scenes.Support
{
    public interface ICanvas
    {
        void SetRollTips(string tips);
        void SetProgressRotaion(int rotaion);
        void DestroyCanvas();
    }
}
