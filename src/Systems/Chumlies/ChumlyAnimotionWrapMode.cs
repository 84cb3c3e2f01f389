namespace CalmeZo.Systems.Chumlies
{
	//使用此类的目的是为了跟踪animotion的运行状态,在chumly中也不需要依赖其他任何的plugin.
	public enum ChumlyAnimotionWrapMode{
		/// <summary>
		/// Only ToIdle is acted on by Chumly.Update; Loop sets the Unity wrap mode to loop, and
		/// everything else plays once.
		/// </summary>
		ToEnd = 1, //play once, then end
		ToIdle = 2, //play once ,then to play idle animation
		Loop = 3 //play animotion loop
	}
}
