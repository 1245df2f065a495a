/*
 * Provides three numbers animated by OnUpdate(elapse). Each keeps Begin, End and a progress Alpha
 * from 0 to 1, raises Alpha by elapse times Speed, and places the value at Begin*(1-x)+End*x with
 * x = Func(Alpha), snapping to End once Alpha reaches 1. MoveableFloat adds min/max clamping and
 * inertia from a HistoryQueue. MoveableFloatCycle treats the value as an angle in radians and
 * turns the short way. MoveableInt changes its integer at once and animates only the float. The
 * float Move methods return a delegate that returns true once motion has ended.
 */
using System;

namespace Utils {
	public class MoveableFloat : IGetValue<float> {
        private readonly HistoryQueue<float, MoveableFloat> History;
		public float Current { get; private set; }
		public bool IsMoving {  get; private set; }

		private float Begin;
		private float End;
		public float Alpha;
		private float Speed;
		private Func<float, float> Func;
		public float MaxValue = float.MaxValue;
		public float MinValue = float.MinValue;

		public MoveableFloat(float value) {
			Set(value);
			History = new HistoryQueue<float, MoveableFloat>(this, new FloatVectorSpace());
		}

		/// <summary>
		/// Clamps to the range and stops any motion, leaving Begin, End and Current equal.
		/// </summary>
		public void Set(float value) {
            if (value > MaxValue)
                value = MaxValue;
            if (value < MinValue)
                value = MinValue;
			Current = value;
			Begin = value;
			End = value;
			Alpha = 0;
			IsMoving = false;
		}

		public void OnUpdate(float elapse) {
			// History is sampled before advancing, so each sample is the value left by the
			// previous update.
			History.OnUpdate(elapse);
			if (IsMoving) {
				Alpha += elapse * Speed;
				if (Alpha >= 1) {
					Current = End;
					IsMoving = false;
					Begin = End;
				} else {
					float x = Func(Alpha);
					Current = Begin * (1 - x) + End * x;
				}
			} else {
				Current = End;
			}
            // Clamping goes through Set, so leaving the range also cancels the motion in progress.
            if (Current > MaxValue)
                Set(MaxValue);
            if (Current < MinValue)
                Set(MinValue);
		}

		public Helper.ProcessDelegate MoveTo(float end, float speed, Func<float, float> func) {
			Begin = Current;
			End = end;
			
			// Converts a rate in units per elapse into Alpha per elapse: moving from 2 to 7 at
			// speed 10 gives Speed 2 and finishes after 0.5. A target equal to Current gets 10000
			// and ends on the next update.
			Speed = Math.Abs(Begin - End) > float.Epsilon ? (speed / Math.Abs(Begin - End)) : 10000;
			
			Func = func;
			IsMoving = true;
			Alpha = 0;
			return (elapse) => !IsMoving;
		}

		/// <summary>
		/// Here speed is Alpha per elapse, so the duration is 1/speed whatever the distance.
		/// skipProcess jumps at once without clamping; clamping happens on the next OnUpdate.
		/// </summary>
		public Helper.ProcessDelegate MoveToWithConstTime(float end, float speed, Func<float, float> func, bool skipProcess = false) {
			if (skipProcess) {
				Current = end;
				Begin = end;
				End = end;
				IsMoving = false;
				Speed = 0;
				Func = null;
				return (elapse) => true;
			}
			Begin = Current;
			End = end;
			Speed = speed;
			Func = func;
			IsMoving = true;
			Alpha = 0;
			return (elapse) => !IsMoving;
		}
		
		public Helper.ProcessDelegate MoveByInertia() {
			// Glides over one unit of elapse to Current plus 0.6 times the sampled velocity.
			return MoveToWithConstTime(History.GetInertiaEnd(), 1, Helper.Slow);
		}

		public float Get() {
			return Current;
		}
	}
	public class MoveableFloatCycle : IGetValue<float> {
        private readonly HistoryQueue<float, MoveableFloatCycle> History;
		private const float Period = (float)Math.PI * 2;
        private const float HalfPeriod = (float)Math.PI;
        public float Current { get; private set; }
		public bool IsMoving { get; private set; }

		private float Begin;
		private float End;
		private float Alpha;
		private float Speed;
		private Func<float, float> Func;

		public MoveableFloatCycle(float value) {
			Set(value);
            History = new HistoryQueue<float, MoveableFloatCycle>(this, new FloatVectorSpace());
		}

		public void Set(float value) {
			Current = value;
			Begin = value;
			End = value;
			Alpha = 0;
			IsMoving = false;
		}

		public void OnUpdate(float elapse) {
			History.OnUpdate(elapse);
			if (IsMoving) {
				Alpha += elapse * Speed;
				if (Alpha >= 1) {
					Current = End;
					IsMoving = false;
					Begin = End;
				} else {
					float x = Func(Alpha);
					Current = Begin * (1 - x) + End * x;
				}
			} else {
				Current = End;
			}
		}
		
		public Helper.ProcessDelegate MoveToWithConstTime(float end, float speed, Func<float, float> func, bool skipProcess = false) {
			if (skipProcess) {
				Current = end;
				Begin = end;
				End = end;
				IsMoving = false;
				Func = null;
				Speed = 0;
				Normalize();
				return (elapse) => true;
			}
			// Picks the copy of end that lies within π of Current. From 0.2 toward 6.0, the target
			// becomes 6.0-2π ≈ -0.28, a short turn backwards.
			while (end - Current > HalfPeriod) {
				end -= Period;
			}
			while (Current - end > HalfPeriod) {
				end += Period;
			}

			Begin = Current;
			End = end;
			Speed = speed;
			Func = func;
			IsMoving = true;
			Alpha = 0;
			Normalize();
			return (elapse) => !IsMoving;
		}

		public Helper.ProcessDelegate MoveTo(float end, float speed, Func<float, float> func) {
			while (end - Current > HalfPeriod) {
				end -= Period;
			}
			while (Current - end > HalfPeriod) {
				end += Period;
			}
			Begin = Current;
			End = end;
			
			Speed = Math.Abs(Begin - End) > float.Epsilon ? (speed / Math.Abs(Begin - End)) : 10000;
			
			Func = func;
			IsMoving = true;
			Alpha = 0;
			Normalize();
			return (elapse) => !IsMoving;
		}

		/// <summary>
		/// Adds delta without wrapping, so a delta beyond π turns the long way, as given.
		/// </summary>
		public Helper.ProcessDelegate MoveWithDeltaConstTime(float delta, float speed, Func<float, float> func) {
			Begin = Current;
			End = Current + delta;
			Speed = speed;
			Func = func;
			IsMoving = true;
			Alpha = 0;
			Normalize();
			return (elapse) => !IsMoving;
		}

		/// <summary>
		/// Shifts Begin, End and Current by whole periods until End lies in 0..2π, keeping their
		/// differences so the motion is unchanged. The -0.28 target above becomes about 6.0, with
		/// Begin and Current about 6.48.
		/// </summary>
		private void Normalize() {
			while (End < 0) {
				End += Period;
				Begin += Period;
				Current += Period;
			}
			while (End > Period) {
				End -= Period;
				Begin -= Period;
				Current -= Period;
			}
		}
		
		public Helper.ProcessDelegate MoveByInertia() {
			// Uses the inertia distance as a delta rather than as an end point.
			return MoveWithDeltaConstTime(History.GetInertiaDistance(), 1, Helper.Slow);
		}

		public float Get() {
			return Current;
		}
    }
	public class MoveableInt {
		public int CurrentInt { get; private set; }
		public float CurrentFloat { get; private set; }
		public bool IsMoving { get; private set; }

		private float Begin;
		private float End;
		private float Alpha;
		private float Speed;
		private Func<float, float> Func;

		public MoveableInt() {
			Set(0);
		}

		public void Set(int value) {
			CurrentInt = value;
			CurrentFloat = value;
			Begin = CurrentFloat;
			End = CurrentFloat;
			Alpha = 0;
			IsMoving = false;
		}

		public void OnUpdate(float elapse) {
			if (IsMoving) {
				Alpha += elapse * Speed;
				if (Alpha >= 1) {
					CurrentFloat = End;
					IsMoving = false;
					Begin = End;
				} else {
					var x = Func(Alpha);
					CurrentFloat = Begin * (1.0f - x) + End * x;
				}
			} else {
				CurrentFloat = End;
			}
		}

		/// <summary>
		/// CurrentInt takes the target immediately, while CurrentFloat animates from wherever it is
		/// over 1/speed of elapse. skipProcess sets both values at once.
		/// </summary>
		public void MoveTo(int value, float speed, Func<float, float> func, bool skipProcess = false) {
			if (skipProcess) {
				CurrentInt = value;
				CurrentFloat = value;
				Begin = CurrentFloat;
				End = CurrentFloat;
				IsMoving = false;
				Func = null;
				Speed = 0;
				return;
			}
			Begin = CurrentFloat;
			CurrentInt = value;
			End = CurrentInt;
			Speed = speed;
			Func = func;
			IsMoving = true;
			Alpha = 0;
		}

		public void Shift(int value, float speed, Func<float, float> func, bool skipProcess = false) {
			if (skipProcess) {
				CurrentInt += value;
				CurrentFloat = CurrentInt;
				Begin = CurrentFloat;
				End = CurrentFloat;
				IsMoving = false;
				Func = null;
				Speed = 0;
				return;
			}
			Begin = CurrentFloat;
			// Adds to the target, not to the shown value: with CurrentInt 5 and CurrentFloat 3.4,
			// Shift(2) animates from 3.4 to 7.
			CurrentInt += value;
			End = CurrentInt;
			Speed = speed;
			Func = func;
			IsMoving = true;
			Alpha = 0;
		}
	}
}
