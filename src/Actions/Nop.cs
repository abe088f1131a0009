namespace Actions
{
	/// <summary>
	/// Does nothing for the given time; a delay inside a Sequence.
	/// </summary>
	public class Nop : Action
	{
		private Nop(float time) : base(time)
		{
		}

		public static Nop Create(float time)
		{
			return new Nop(time);
		}

		protected override void OnUpdate(float progress)
		{
		}
	}
}
