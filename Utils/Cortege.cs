/*
 * Defines an immutable generic pair and triple whose readonly fields are set once by the
 * constructor.
 */
namespace Utils
{
	public class Cortege2<TA, TB> {
		public readonly TA First;
		public readonly TB Second;

		public Cortege2(TA first, TB second) {
			this.First = first;
			this.Second = second;
		}
	}
    public class Cortege3<TA, TB, TC>
    {
        public readonly TA First;
        public readonly TB Second;
        public readonly TC Third;

        public Cortege3(TA first, TB second, TC third)
        {
            this.First = first;
            this.Second = second;
            this.Third = third;
        }
    }
}
