/*
 * Supplies float zero, addition and scaling to VectorSpace for the moveable values' history
 * queues.
 */
namespace Utils {
	public class FloatVectorSpace : VectorSpace<float> {
		public override float Zero() {
			return 0;
		}

		public override float Plus(float value1, float value2) {
			return value1 + value2;
		}

		public override float Mult(float value1, float a) {
			return value1 * a;
		}
	}
}
