/*
 * Estimates the velocity of a value read through IGetValue from its last three samples, each
 * stored with its frame elapse. From that velocity it projects how far and where inertia would
 * carry the value.
 */
using System.Collections.Generic;
using System.Linq;

namespace Utils {
	public class HistoryQueue<T, V> where V: IGetValue<T> {
        private readonly V ValueGetter;
		private readonly Queue<ValueHistory<T>> History = new Queue<ValueHistory<T>>();
		private readonly VectorSpace<T> VectorSpace;

		public HistoryQueue(V valueGetter, VectorSpace<T> vectorSpace) {
			ValueGetter = valueGetter;
			VectorSpace = vectorSpace;
		}

		public void OnUpdate(float elapse) {
			History.Enqueue(new ValueHistory<T>() {
				Elapse = elapse,
				Value = ValueGetter.Get()
			});
			if (History.Count > 3)
				History.Dequeue();
		}

		private T GetVelocity() {
			float totalElapse = 0;
			foreach (var history in History) {
				totalElapse += history.Elapse;
			}
			if (!History.Any())
				return VectorSpace.Zero();
			// Velocity is (current value - oldest kept sample) / summed elapse, and it is zero
			// with no samples. With oldest 0, current 3 and three elapses of 0.1, velocity is 10,
			// GetInertiaDistance gives 6 and GetInertiaEnd gives 9.
			return VectorSpace.Div(VectorSpace.Minus(ValueGetter.Get(), History.Peek().Value), totalElapse);
		}

		public T GetInertiaDistance() {
			return VectorSpace.Mult(GetVelocity(), 0.6f);
		}
		
		public T GetInertiaEnd() {
			return VectorSpace.Plus(ValueGetter.Get(), GetInertiaDistance());
		}
	}
}
