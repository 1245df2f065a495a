/*
 * Animates a boolean as a float. ValueFloat ramps toward 1 while ValueBool is true and toward 0
 * while it is false, at separate speeds per unit of elapse. Each OnUpdate pushes whether the value
 * has settled into the two VersionBool fields.
 */
namespace Utils
{
	public class MoveableBool {
		private const float Epsilon = 0.001f;
		public VersionBool IsZeroVersion;
		public VersionBool IsOneVersion;
		public bool ValueBool {get; private set;}
		public float ValueFloat {get; private set;}
		private float SpeedIncrease = 1;
		private float SpeedDecrease = 1;
		public MoveableBool(bool value) {
			ValueBool = value;
			if (value) ValueFloat = 1;
			else ValueFloat = 0;
			IsZeroVersion = new VersionBool(!value);
			IsOneVersion = new VersionBool(value);
		}

		public void SetSpeed(float speed) {
			SpeedIncrease = speed;
			SpeedDecrease = speed;
		}
        
		public void SetSpeed(float increase, float decrease) {
			SpeedIncrease = increase;
			SpeedDecrease = decrease;
		}

		/// <summary>
		/// Changes only the target, and ValueFloat follows on later OnUpdate calls. Passing
		/// skipProgress instead jumps straight to the target.
		/// </summary>
		public void Set(bool value) {
			ValueBool = value;
		}
		
		public void Set(bool value, bool skipProgress) {
			if (skipProgress) {
				ValueBool = value;
				ValueFloat = value ? 1 : 0;
			} else Set(value);
		}

		public void OnUpdate(float elapse) {
			if (!ValueBool) {
				ValueFloat -= elapse * SpeedDecrease;
				if (ValueFloat < 0)
					ValueFloat = 0;
			}
			if (ValueBool) {
				// With speed 2 and elapse 0.1, each update adds 0.2, so 0 reaches 1 after five
				// updates and is clamped there.
				ValueFloat += elapse * SpeedIncrease;
				if (ValueFloat > 1)
					ValueFloat = 1;
			}
			IsZeroVersion.Set(IsZero());
			IsOneVersion.Set(IsOne());
		}
        
		/// <summary>
		/// Each end also needs ValueBool to match, so right after Set(true) from 0, IsZero is
		/// already false.
		/// </summary>
		public bool IsZero() {
			return ValueFloat < Epsilon && !ValueBool;
		}
		public bool NoZero() {
			return !IsZero();
		}
		public bool IsOne() {
			return ValueFloat > 1 - Epsilon && ValueBool;
		}
		public bool NoOne() {
			return !IsOne();
		}
	}
}
