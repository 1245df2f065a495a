/*
 * Static helpers for a tick-driven animation scheme and for general list, dictionary, random and
 * number work. The animation part uses easing curves that map a progress value, mostly taken in
 * 0..1, to a shaped value. It also has ProcessDelegate, a callback fed elapsed time each tick that
 * returns true once finished, and combinators that chain, join or wrap such processes. Every
 * process carries its own captured state, so each delegate instance runs only once. The core part
 * is extension and static methods for pairing, searching, sampling, clamping, floor-style division
 * and padding.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Utils
{
    public static class Helper
    {
        #region animation

        /// <summary>
        /// Linear easing: progress is returned unchanged.
        /// </summary>
        public static float Trivial(float a)
        {
            return a;
        }

        public static float Square(float a)
        {
            return a * a;
        }

        public static float Cube(float a)
        {
            return a * a * a;
        }

        /// <summary>
        /// Ease-out curve a(2-a): 0 at a=0, 1 at a=1, and its slope falls to 0 at a=1, e.g. a=0.5
        /// gives 0.75.
        /// </summary>
        public static float Slow(float a)
        {
            return a*(2-a);
        }

        /// <summary>
        /// Cubic 3a²-2a³ rather than a sine: 0 at 0, 0.5 at 0.5, 1 at 1, with zero slope at both
        /// ends.
        /// </summary>
        public static float Sin(float a)
        {
            return -2*a*a*a + 3*a*a;
        }

        /// <summary>
        /// Parabola that is 0 at a=0 and a=1 and peaks at 1 when a=0.5, for effects that rise and
        /// fall back.
        /// </summary>
        public static float Impulse(float a)
        {
            return -4*a*a + 4*a;
        }

        /// <summary>
        /// Derivative of Impulse: 4 at a=0, 0 at the peak a=0.5, -4 at a=1.
        /// </summary>
        public static float ImpulseDerivation(float a)
        {
            return -8*a + 4;
        }

        /// <summary>
        /// Cosine easing (1-cos(πa))/2, going from 0 to 1 over a in 0..1 with zero slope at both
        /// ends.
        /// </summary>
        public static float Cos(float a)
        {
            return (float)((1 - Math.Cos(Math.PI * a)) / 2);
        }

        /// <summary>
        /// Derivative of Cos, π·sin(πa)/2, largest (π/2) at a=0.5.
        /// </summary>
        public static float CosDet(float a)
        {
            return (float)(Math.Sin(Math.PI * a) * Math.PI / 2);
        }

        /// <summary>
        /// Runs the processes one after another; the returned delegate holds the enumerator, so it
        /// can be driven to its end only once.
        /// </summary>
        public static ProcessDelegate Sequense(this IEnumerable<ProcessDelegate> processList)
        {
            var processEnumerator = processList.GetEnumerator();

            // Moves onto the first process before any tick; a null Current is treated as finished
            // and ends the whole sequence.
            processEnumerator.MoveNext();
            return (float elapse) =>
            {
                if (processEnumerator.Current == null)
                {
                    return true;
                }

                // Only the current process gets the tick; when it finishes, the next one is only
                // selected and first receives time on the following call.
                if (processEnumerator.Current(elapse))
                {
                    var hasNext = processEnumerator.MoveNext();
                    if (!hasNext)
                    {
                        return true;
                    }

                    return false;
                }
                return false;
            };
        } 

        /// <summary>
        /// Runs all processes in parallel; the list is copied once, so later changes to the source
        /// do not affect the running group.
        /// </summary>
        public static ProcessDelegate WaitAll(this IEnumerable<ProcessDelegate> processList)
        {
            var process = processList.ToList();

            return (float elapse) =>
            {
                bool result = true;
                // Every process is ticked on each call, including ones that have already finished,
                // and the loop does not stop early, so none is skipped on that tick.
                foreach (var processDelegate in process)
                {
                    if (!processDelegate(elapse))
                    {
                        result = false;
                    }
                }

                return result;
            };
        }

        /// <summary>
        /// Wraps a process so the side action runs with the same elapsed time just before each
        /// tick, and the wrapped process decides completion.
        /// </summary>
        public static ProcessDelegate WithProcess(this ProcessDelegate processDelegate, Action<float> action)
        {
            return (float elapse) =>
            {
                action(elapse);
                return processDelegate(elapse);
            };
        }

        /// <summary>
        /// Waits while the summed elapsed time is at most time, finishing on the first tick where
        /// the sum is strictly greater.
        /// </summary>
        public static ProcessDelegate Delay(float time)
        {
            float curTime = 0;
            return (float elapse) =>
            {
                curTime += elapse;
                return curTime > time;
            };
        }

        /// <summary>
        /// Reports progress as curTime/time. process(0) runs at once when the delay is created,
        /// before any tick.
        /// </summary>
        public static ProcessDelegate Delay(float time, Action<float> process)
        {
            float curTime = 0;

            process(0);
            return (float elapse) =>
            {
                curTime += elapse;
                // The last value can exceed 1: with time 1 and ticks of 0.4 the calls are 0.4,
                // 0.8, then 1.2 with the delay reported finished.
                process(curTime/time);
                return curTime > time;
            };
        }

        /// <summary>
        /// A tick-driven process: gets elapsed time and returns true once complete.
        /// </summary>
        public delegate bool ProcessDelegate(float elapse);

        #endregion

        #region core

        public static void ForeachPair<T>(this List<T> list, Action<T, T> action)
        {
            foreach (var cortege2 in list.TraversePair())
            {
                action(cortege2.First, cortege2.Second);
            }
        }

        /// <summary>
        /// Yields each neighbouring pair, so n items give n-1 pairs and an empty or one-item list
        /// gives none.
        /// </summary>
        public static IEnumerable<Cortege2<T, T>> TraversePair<T>(this List<T> list)
        {
            for (var i = 0; i < list.Count - 1; i++)
            {
                yield return new Cortege2<T, T>(list[i], list[i + 1]);
            }
        }

        /// <summary>
        /// Counts items as they are enumerated, starting at 0.
        /// </summary>
        public static IEnumerable<ObjectIndexPair<T>> TraverseWithIndex<T>(this IEnumerable<T> list)
        {
            var i = 0;
            foreach (T item in list)
            {
                {
                    yield return new ObjectIndexPair<T>(item, i);
                    i++;
                }               
            }
        }

        /// <summary>
        /// Treats the dictionary as a multimap, creating the list the first time a key is used.
        /// </summary>
        public static void AddValue<TKey, TValue>(this Dictionary<TKey, List<TValue>> dictionary, TKey key, TValue value)
        {
            if (!dictionary.ContainsKey(key))
            {
                dictionary.Add(key, new List<TValue>());
            }

            dictionary[key].Add(value);
        }

        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            TValue result;
            if (dictionary.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// The factory runs only when the key is missing, so a costly default is not built on a
        /// hit.
        /// </summary>
        public static TValue GetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, Func<TValue> defaultValueFunc)
        {
            TValue result;
            if (dictionary.TryGetValue(key, out result))
            {
                return result;
            }
            else
            {
                return defaultValueFunc();
            }
        }

        /// <summary>
        /// A missing key starts from 0, so a first increment of 3 stores 3.
        /// </summary>
        public static void IncrementValue<TKey>(this IDictionary<TKey, int> dictionary, TKey key, int increment)
        {
            dictionary[key] = dictionary.GetValue(key, 0) + increment;
        }

        /// <summary>
        /// Fisher–Yates shuffle in place: position k swaps with a random index in [k, n), which may
        /// be k itself.
        /// </summary>
        public static void Shuffle<T>(this List<T> list, System.Random random)
        {
            int n = list.Count;

            foreach (var k in Enumerable.Range(0, n))
            {
                int i = random.Next(k, n);
                T value = list[k];
                list[k] = list[i];
                list[i] = value;
            }
        }

        /// <summary>
        /// Returns the element whose param value wins compare(candidate, best) against every
        /// earlier best. Because a replacement happens only when compare is true, a strict compare
        /// keeps the first of tied elements; for values [3,1,1] with "less" it returns the first 1.
        /// Throws if the sequence is empty.
        /// </summary>
        public static T OptimizeStrict<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, bool> compare)
        {
            T optimizedObject = default(T);
            var first = false;
            Y optimizedParameter = default(Y);

            foreach (T obj in list)
            {
                if (first == false)
                {
                    first = true;
                    optimizedObject = obj;
                    optimizedParameter = param(optimizedObject);
                }
                else
                {
                    var parameter = param(obj);

                    if (compare(parameter, optimizedParameter))
                    {
                        optimizedObject = obj;
                        optimizedParameter = parameter;
                    }
                }
            }

            if (first == false)
            {
                throw new Exception(@"Optimiezer. List is empty");
            }

            return optimizedObject;
        }

        public static T MinimizeCustom<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, CompareResult> compare)
        {
            return OptimizeStrict(list, param, (x, y) => compare(x, y) == CompareResult.Less);
        }

        public static T MaximizeCustom<T, Y>(this IEnumerable<T> list, Func<T, Y> param, Func<Y, Y, CompareResult> compare)
        {
            return OptimizeStrict(list, param, (x, y) => compare(x, y) == CompareResult.Greater);
        }

        /// <summary>
        /// The constraint needs Y to supply Less and Greater through ICompare.
        /// </summary>
        public static T Minimize2<T, Y>(this IEnumerable<T> list, Func<T, Y> param) where Y : ICompare<Y>
        {
            return OptimizeStrict(list, param, (x, y) => x.Less(y));
        }

        public static T Maximize2<T, Y>(this IEnumerable<T> list, Func<T, Y> param) where Y : ICompare<Y>
        {
            return OptimizeStrict(list, param, (x, y) => x.Greater(y));
        }

        public static void Repeat(int count, Action action)
        {
            for (var i = 0; i < count; i++)
            {
                action();
            }
        }

        public static IEnumerable<T> Singleton<T>(this T value)
        {
            return new[] { value };
        }

        public static List<T> SingletonList<T>(this T value)
        {
            return new List<T> { value };
        }

        /// <summary>
        /// True when no element exists, or when none matches func if one is given.
        /// </summary>
        public static bool NotExist<T>(this IEnumerable<T> list, Func<T, bool> func = null)
        {
            if (func != null)
            {
                return list.Any(func) == false;
            }

            return list.Any() == false;
        }

        /// <summary>
        /// Linear blend: alpha 0 gives x1, alpha 1 gives x2, and values outside 0..1 extrapolate.
        /// </summary>
        public static float Interpolate(float alpha, float x1, float x2)
        {
            return x2*alpha + x1*(1 - alpha);
        }

        public static float Interpolate(double alpha, float x1, float x2)
        {
            return (float)(x2 * alpha + x1 * (1 - alpha));
        }

        /// <summary>
        /// Spreads alphaMax steps evenly from x1 to x2, with step 0 at x1 and step alphaMax-1 at
        /// x2; e.g. alpha 2 of alphaMax 5 gives 2/4 = 0.5.
        /// </summary>
        public static float Interpolate(int alpha, int alphaMax, float x1, float x2)
        {
            // With a single step, the divisor alphaMax-1 would be 0, so that step maps straight to
            // x2.
            if (alphaMax == 1)
            {
                return x2;
            }

            return Interpolate((float)alpha/(alphaMax - 1), x1, x2);
        }

        /// <summary>
        /// Inverse of Interpolate: gives the alpha at which value lies, 0 at x1 and 1 at x2.
        /// </summary>
        public static float BackInterpolate(float value, float x1, float x2)
        {
            return (value - x1) / (x2 - x1);
        }

        /// <summary>
        /// Picks a key with chance proportional to its integer weight. For {a:2, b:3} the sum is 5;
        /// a draw of 3 is not below 2, drops to 1 and is below 3, so b is chosen.
        /// </summary>
        public static A GetRandom<A>(this Dictionary<A, int> dictionary, Random random)
        {
            var sum = dictionary.Sum(pair => pair.Value);

            var rand = random.Next(0, sum);
            foreach (var kvp in dictionary)
            {
                if (rand < kvp.Value)
                {
                    return kvp.Key;
                }
                rand -= kvp.Value;
            }

            // Reached when the weights sum to 0 or the dictionary is empty, because Next(0, 0)
            // gives 0 and no weight is above it.
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Same running subtraction as the integer version, but with a real-valued draw in [0,
        /// sum).
        /// </summary>
        public static T GetRandomWithWeight<T>(this Dictionary<T, float> dictionary, Random random)
        {
            var sum = dictionary.Sum(pair => pair.Value);

            var rand = random.NextDouble()*sum;
            foreach (var kvp in dictionary)
            {
                if (rand < kvp.Value)
                {
                    return kvp.Key;
                }
                rand -= kvp.Value;
            }

            throw new InvalidOperationException();
        }

        public static TA GetRandom<TA>(this List<TA> list, Random random)
        {
            if (list.Count == 1)
            {
                return list[0];
            }
            else
            {
                var rand = random.Next(list.Count);
                return list[rand];
            }
        }

        /// <summary>
        /// Removes and returns a random element. Remove drops the first element equal to the chosen
        /// one, which with duplicates may be an earlier equal copy.
        /// </summary>
        public static A PeekRandom<A>(this List<A> list, Random random)
        {
            if (list.Count == 0)
            {
                throw new Exception(@"Try to peek random from empty list");
            }

            if (list.Count == 1)
            {
                var result = list[0];
                list.Clear();
                return result;
            }
            else
            {
                var rand = random.Next(list.Count);
                var result = list[rand];

                list.Remove(result);
                return result;
            }
        }

        public static Random CreateRandom()
        {
            return new Random(RoundSeed(DateTime.UtcNow.Ticks));
        }

        public static Random CreateRandom(DateTime time)
        {
            return new Random(RoundSeed(time.Ticks));
        }

        /// <summary>
        /// Keeps the tick count below 100000000 so it fits an int seed; seeds made from times that
        /// far apart repeat.
        /// </summary>
        public static int RoundSeed(long seed)
        {
            return (int)(seed % 100000000);
        }

        /// <summary>
        /// Maps true to -1 and false to 1, for flipping a direction.
        /// </summary>
        public static int InverseCoef(bool c)
        {
            return c ? -1 : 1;
        }

        /// <summary>
        /// Floors toward negative infinity, unlike an int cast that truncates toward zero: -2.5
        /// gives -3 and -2.0 stays -2.
        /// </summary>
        public static int SmartFloor(this double value)
        {
            if (value >= 0)
            {
                return (int)value;
            }

            var truncated = (int)value;
            return truncated == value ? truncated : truncated - 1;
        }

        /// <summary>
        /// Returns the first matching entry in enumeration order, or null when none matches.
        /// </summary>
        public static Cortege2<TKey, TValue> FindKeyValue<TKey, TValue>(this Dictionary<TKey, TValue> dict, Predicate<KeyValuePair<TKey, TValue>> predicate)
        {
            foreach (var p in dict)
            {
                if (predicate(p))
                {
                    return new Cortege2<TKey, TValue>(p.Key, p.Value);
                }
            }

            return null;
        }

        public static void Swap<T>(ref T variable1, ref T variable2)
        {
            var buffer = variable1;
            variable1 = variable2;
            variable2 = buffer;
        }

        public static Dictionary<int, T2> ToDictionary3<T1, T2>(this Dictionary<int, T1> dict, Func<int, T1, T2> convert)
        {
            var r = new Dictionary<int, T2>();
            foreach (var kvp in dict)
            {
                r.Add(kvp.Key, convert(kvp.Key, kvp.Value));
            }
            return r;
        }

        /// <summary>
        /// Runs getFunc before every check of condition, including the first, so the condition
        /// always sees freshly fetched state.
        /// </summary>
        public static void StrangeLoop1(Action getFunc, Func<bool> condition, Action action)
        {
            getFunc();

            while (condition())
            {
                action();
                getFunc();
            }
        }

        /// <summary>
        /// Pairs items by position and stops at the shorter sequence. m2 walks list1 and m1 walks
        /// list2, so each pair keeps list1's item first.
        /// </summary>
        public static IEnumerable<Cortege2<T1, T2>> Zip<T1, T2>(this IEnumerable<T1> list1, IEnumerable<T2> list2)
        {
            using (var m1 = list2.GetEnumerator())
            using (var m2 = list1.GetEnumerator())
            {
                while (m2.MoveNext())
                {
                    var obj1 = m2.Current;

                    if (m1.MoveNext())
                    {
                        yield return new Cortege2<T1, T2>(obj1, m1.Current);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        public static void LimitUp<T>(ref T value, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) > 0)
            {
                value = limit;
            }
        }

        public static void LimitUp(ref float value, float limit)
        {
            if (value > limit)
            {
                value = limit;
            }
        }

        /// <summary>
        /// Clamps value to limit and moves the excess into value2; value 12 with limit 10 becomes
        /// 10 and adds 2 to value2.
        /// </summary>
        public static void LimitUp(ref int value, ref int value2, int limit)
        {
            if (value.CompareTo(limit) > 0)
            {
                var delta = value - limit;
                value = limit;
                value2 += delta;
            }
        }

        public static void LimitDown<T>(ref T value, T limit) where T : IComparable<T>
        {
            if (value.CompareTo(limit) < 0)
            {
                value = limit;
            }
        }

        public static void LimitDown(ref float value, float limit)
        {
            if (value < limit)
            {
                value = limit;
            }
        }

        /// <summary>
        /// Lower bound first, then upper, so if limitDown exceeds limitUp the result is limitUp.
        /// </summary>
        public static void LimitDownUp<T>(ref T value, T limitDown, T limitUp) where T: IComparable<T>
        {
            LimitDown(ref value, limitDown);
            LimitUp(ref value, limitUp);
        }

        public static void LimitDownUp(ref float value, float limitDown, float limitUp)
        {
            LimitDown(ref value, limitDown);
            LimitUp(ref value, limitUp);
        }

        /// <summary>
        /// Pairs list2 items with list1 by index; list2 items past list1's end go to missyncFunc,
        /// and extra list1 items are left untouched.
        /// </summary>
        public static void SyncList<T1, T2>(List<T1> list1, IEnumerable<T2> list2, Action<T1, T2, int> syncFunc, Action<T2> missyncFunc)
        {
            foreach (var pair in list2.TraverseWithIndex())
            {
                if (pair.Index < list1.Count)
                {
                    syncFunc(list1[pair.Index], pair.Object, pair.Index);
                }
                else
                {
                    missyncFunc(pair.Object);
                }
            }
        }

        /// <summary>
        /// Makes list2Mutable mirror list1 through matchFunc: matched items are synced, unmatched
        /// list1 items get a created counterpart, and list2 items with no match are removed and
        /// then destroyed.
        /// </summary>
        public static void SyncList<TLogic, TGui>(List<TLogic> list1, List<TGui> list2Mutable, Func<TLogic, TGui, bool> matchFunc, Action<TLogic, TGui> syncFunc, Func<TLogic, TGui> createFunc, Action<TGui> destroyFunc)
        {
            foreach (var obj1 in list1)
            {
                if (list2Mutable.Any(gui => matchFunc(obj1, gui)))
                {
                    // Only the first matching item is synced when several match.
                    var gui = list2Mutable.First(gui1 => matchFunc(obj1, gui1));
                    syncFunc(obj1, gui);
                }
                else
                {
                    var gui = createFunc(obj1);
                    list2Mutable.Add(gui);
                }
            }

            // ToList snapshots the items to drop, since removing from the list while it is still
            // being enumerated would throw.
            foreach (var obj2 in list2Mutable.Where(obj2 => !list1.Any(obj1 => matchFunc(obj1, obj2))).ToList())
            {
                list2Mutable.Remove(obj2);
                destroyFunc(obj2);
            }
        }

        /// <summary>
        /// Infinite sequence; callers must bound it, for example with Take, or it never ends.
        /// </summary>
        public static IEnumerable<int> TraverseInteger(int start = 0)
        {
            for (var i = start; true; i++)
            {
                yield return i;
            }
// ReSharper disable once FunctionNeverReturns
        }

        /// <summary>
        /// Non-negative remainder for positive y: -7 mod 3 is (3 - 7%3) % 3 = 2, where the %
        /// operator alone gives -1.
        /// </summary>
        public static int Mod(int x, int y)
        {
            return x >= 0 ? x % y : (y - -x % y) % y;
        }

        /// <summary>
        /// Remainder that matches the floor division in Div: x=-7.5, y=2 gives Div -4 and result
        /// 0.5.
        /// </summary>
        public static float Mod(float x, float y)
        {
            var intDiv = Div(x, y);
            return x - intDiv * y;
        }

        public static int Div(float x, float y)
        {
            return x >= 0 ? (int)(x / y) : (int)Math.Floor(x / y);
        }

        /// <summary>
        /// Floor division for negative x without floating point: -7/3 gives -((6)/3)-1 = -3 and
        /// -6/3 gives -((5)/3)-1 = -2.
        /// </summary>
        public static int Div(int x, int y)
        {
            return x >= 0 ? x / y : -((-x - 1) / y) - 1;
        }

        public static bool IsNothing(this int x) // <0 => nothing
        {
            return x < 0;
        }

        public static bool HasValue(this int x)
        {
            return x >= 0;
        }

        /// <summary>
        /// A count of 0 gives an empty string; a negative count makes Enumerable.Range throw.
        /// </summary>
        public static string Repeat(this string s, int count)
        {
            var result = "";
            foreach (var i in Enumerable.Range(0, count))
            {
                result += s;
            }

            return result;
        }

        public static string Offset(int count)
        {
            return ". ".Repeat(count);
        }

        /// <summary>
        /// Trims the list to count by removing random elements one at a time; a list already at or
        /// under count is left as is.
        /// </summary>
        public static void RemoveRandom<T>(this List<T> list, System.Random random, int count)
        {
            var toRemoveCount = list.Count - count;
            if (toRemoveCount > 0)
            {
                foreach (var i in Enumerable.Range(0, toRemoveCount))
                {
                    var index = random.Next(0, list.Count);
                    list.RemoveAt(index);
                }
            }
        }

        public static IEnumerable<int> Traverse(this int value)
        {
            return Enumerable.Range(0, value);
        }

        /// <summary>
        /// Yields value-1 down to 0; zero or negative yields nothing.
        /// </summary>
        public static IEnumerable<int> TraverseBack(this int value)
        {
            for (int i = value - 1; i >= 0; i--)
            {
                yield return i;
            }
        }

        /// <summary>
        /// Builds a reversed copy by inserting each item at the front; the source is not changed.
        /// </summary>
        public static IEnumerable<T> ReversedList<T>(this IEnumerable<T> list)
        {
            var newList = new List<T>();
            foreach (var obj in list)
            {
                newList.Insert(0, obj);
            }
            return newList;
        }

        /// <summary>
        /// onRemove is called for each matching item while RemoveAll runs, before the list is
        /// compacted.
        /// </summary>
        public static void RemoveFromList<T>(this List<T> list, Func<T, bool> predicate, Action<T> onRemove)
        {
            list.RemoveAll(obj =>
            {
                if (predicate(obj))
                {
                    onRemove(obj);
                    return true;
                }

                return false;
            });
        }

        public static string Envelope(this string text)
        {
            return string.Format(@"'{0}'", text);
        }

        public static float InverseProgress(this float x)
        {
            return 1 - x;
        }

        /// <summary>
        /// Pads to at least two digits: 7 gives "07" and 123 stays "123"; negative values throw.
        /// </summary>
        public static string Digit2(this int value)
        {           
            if (value < 0)
            {
                throw new Exception();
            }

            if (value < 10)
            {
                return "0" + value;
            }

            return value.ToString();
        }

        /// <summary>
        /// Pads to at least three digits: 7 gives "007", 42 gives "042".
        /// </summary>
        public static string Digit3(this int value)
        {
            if (value < 0)
            {
                throw new Exception();
            }

            if (value < 10)
            {
                return "00" + value;
            }

            if (value < 100)
            {
                return "0" + value;
            }

            return value.ToString();
        }

        public static T2 CastObject<T2>(this object obj)
        {
            return obj.Cast<object, T2>();
        }

        /// <summary>
        /// Checked downcast that throws an exception naming both types; a null obj also throws,
        /// because null is never an instance of T2.
        /// </summary>
        public static T2 Cast<T1, T2>(this T1 obj) where T2: T1
        {
            if ((obj is T2) == false)
            {
                throw new Exception(string.Format("Can not cast '{0}' to '{1}'", typeof(T1).Name, typeof(T2).Name));
            }

            return (T2)obj;
        }
    }

    #endregion
}
