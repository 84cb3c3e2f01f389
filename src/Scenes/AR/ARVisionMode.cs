using System;

namespace CalmeZo.Scenes.AR
{
    /// <summary>
    /// The explicit values 1 and 2 must not be renumbered if stored or exchanged.
    /// </summary>
    public enum ARVisionMode
    {
        /// <summary>
        /// 双目模式
        /// </summary>
        Double = 1,
        /// <summary>
        /// 单目模式
        /// </summary>
        Single = 2
    }
}
