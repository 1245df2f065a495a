/*
 * Exercises the Utils library through xUnit facts. Each fact builds small values, drives them with
 * explicit time steps or calls, and asserts the resulting numbers, strings or exceptions.
 * Time-based helpers are stepped by hand, either with OnUpdate or by calling a returned process
 * delegate with a delta, so each expected value follows from the sum of the deltas passed in. The
 * private nested types are minimal implementations of library interfaces (a binary converter, a
 * hex coordinate and a comparable score) so the generic helpers can be checked on their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utils;
using Xunit;

namespace Tests
{
    public class UtilsTests
    {
        [Fact]
        public void EasingAndProcessSequencing()
        {
            // Each easing curve is checked at its midpoint, t = 0.5; Cos is compared only to five
            // decimal places, so small rounding is tolerated.
            Assert.Equal(0.75f, Helper.Slow(0.5f));
            Assert.Equal(0.5f, Helper.Sin(0.5f));
            Assert.Equal(1f, Helper.Impulse(0.5f));
            Assert.Equal(0.5f, Helper.Cos(0.5f), 5);

            // Two 0.5 delays in sequence are stepped by 0.3, so accumulated time is 0.3, 0.6, 0.9
            // and 1.2; completion is expected only on the fourth call, once the total passes the
            // 1.0 both delays need.
            var sequence = new[] { Helper.Delay(0.5f), Helper.Delay(0.5f) }.Sequense();
            Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => sequence(0.3f)).ToArray());

            // The 0.1 and 0.5 delays run together, so the first 0.3 step finishes only the shorter
            // one and the combined process reports done on the second step, at 0.6.
            var all = new[] { Helper.Delay(0.1f), Helper.Delay(0.5f) }.WaitAll();
            Assert.False(all(0.3f));
            Assert.True(all(0.3f));

            // The delay's callback and the WithProcess callback append to the same list, so one
            // half-second step leaves three entries (0, then 0.5 twice) while the one-second delay
            // is still running.
            var seen = new List<float>();
            var withProcess = Helper.Delay(1, seen.Add).WithProcess(seen.Add);
            Assert.False(withProcess(0.5f));
            Assert.Equal(new[] { 0f, 0.5f, 0.5f }, seen);
        }

        [Fact]
        public void AnimatedValues()
        {
            // Here MoveTo's second argument acts as a rate: covering 10 units at 5 per second
            // gives 5 after one second and 10 after two, and the returned process stays false
            // until the target is reached.
            var value = new MoveableFloat(0);
            var done = value.MoveTo(10, 5, Helper.Trivial);
            value.OnUpdate(1);
            Assert.Equal(5, value.Current, 3);
            Assert.False(done(0));
            value.OnUpdate(1);
            Assert.Equal(10, value.Current);
            Assert.True(done(0));
            value.MoveToWithConstTime(0, 1, Helper.Trivial);
            // With the extra true argument the value already reads 3 after half of its one-second
            // duration, and the earlier move toward 0 has no visible effect.
            value.MoveToWithConstTime(3, 1, Helper.Trivial, true);
            value.OnUpdate(0.5f);
            Assert.Equal(3, value.Current);
            value.MaxValue = 8;
            value.Set(10);
            Assert.Equal(8, value.Current);

            // Cyclic angles take the short way round: going from 0.1 to 2π − 0.1 spans 0.2
            // backwards through zero, so halfway the value is at 0, reported as 2π, not at π.
            var angle = new MoveableFloatCycle(0.1f);
            angle.MoveToWithConstTime(2 * (float) Math.PI - 0.1f, 1, Helper.Trivial);
            angle.OnUpdate(0.5f);
            Assert.Equal(2 * Math.PI, angle.Current, 3);
            angle.OnUpdate(0.5f);
            Assert.Equal(2 * Math.PI - 0.1, angle.Current, 3);

            // CurrentInt reads the target at once while CurrentFloat animates toward it; the shift
            // passing true makes CurrentFloat read the new target, 3, immediately.
            var number = new MoveableInt();
            number.MoveTo(4, 2, Helper.Trivial);
            Assert.Equal(4, number.CurrentInt);
            number.OnUpdate(0.25f);
            Assert.Equal(2, number.CurrentFloat, 3);
            number.Shift(-1, 1, Helper.Trivial, true);
            Assert.Equal(3, number.CurrentFloat);

            // Four positions over 2π make each step π/2. Shifting 0 by −1 wraps to 3, at 1.5π, and
            // halfway from 2π to 1.5π is 1.75π. A later shift by 2 wraps 3 + 2 = 5 to 1.
            var dial = new MoveableIntCycle(4, 2 * (float) Math.PI);
            dial.Shift(-1, 1, Helper.Trivial);
            Assert.Equal(3, dial.CurrentInt);
            dial.OnUpdate(0.5f);
            Assert.Equal(1.75 * Math.PI, dial.CurrentFloat, 3);
            dial.Shift(2, 1, Helper.Trivial, true);
            Assert.Equal(1, dial.CurrentInt);

            var flag = new MoveableBool(false);
            // At speed 2 the float part rises by 2 × 0.25 = 0.5 per quarter second, so it reaches
            // 1 on the second update, and BecomeTrue reports true only then.
            flag.SetSpeed(2);
            flag.Set(true);
            flag.OnUpdate(0.25f);
            Assert.Equal(0.5f, flag.ValueFloat);
            Assert.False(flag.IsOneVersion.BecomeTrue());
            flag.OnUpdate(0.25f);
            Assert.True(flag.IsOne());
            Assert.True(flag.IsOneVersion.BecomeTrue());

            // A one-second animator is still running after 0.6 and finished after 1.2, with
            // Progress capped at 1; one more update after finishing clears InProgress.
            var animator = new SimpleAnimator(1);
            animator.Start();
            animator.OnUpdate(0.6f);
            Assert.True(animator.InProgress);
            Assert.False(animator.Finished);
            animator.OnUpdate(0.6f);
            Assert.True(animator.Finished);
            Assert.Equal(1, animator.Progress);
            animator.OnUpdate(0.1f);
            Assert.False(animator.InProgress);
        }

        [Fact]
        public void MoveableVecKeepsItsInertia()
        {
            // Three 0.1 steps of a linear one-second move from 0 to 10 give x = 3. MoveByInertia
            // then keeps the motion going without the target, and after one more second x is
            // expected at 9, short of the 13 a constant speed of 10 would give.
            var vec = new MoveableVec(new Vec(0, 0));
            vec.MoveToWithConstTime(new Vec(10, 0), 1, Helper.Trivial);
            for (int i = 0; i < 3; i++)
                vec.OnUpdate(0.1f);
            Assert.Equal(3, vec.Current.X, 3);

            var stop = vec.MoveByInertia();
            vec.OnUpdate(1);
            Assert.True(stop(0));
            Assert.Equal(9, vec.Current.X, 3);
        }

        private class Message { public string Text; }
        private class Other : Message { }
        private class Unknown : Message { }

        /// <summary>
        /// The base constructor receives the label and the message types, and AddReaderWriter
        /// registers a writer and reader per type. Message is written as a two-string list and read
        /// back by concatenation, so "hi" returns as "hi!", which tells the Message path apart from
        /// the Other path.
        /// </summary>
        private class MessageConverter : BinaryConverter<Message>
        {
            public MessageConverter(int label) : base(label, typeof(Other), typeof(Message)) { }

            protected override void AddReaderWriter()
            {
                AddReaderWriter<Other>((writer, m) => Write(writer, m.Text), reader => new Other { Text = ReadString(reader) });
                AddReaderWriter<Message>((writer, m) => Write(writer, new List<string> { m.Text, "!" }),
                    reader => new Message { Text = string.Concat(ReadListString(reader)) });
            }
        }

        private class BrokenConverter : BinaryConverter<Message>
        {
            /// <summary>
            /// Lists Message as a type but registers no reader or writer, and the test expects this
            /// constructor to throw.
            /// </summary>
            public BrokenConverter() : base(1, typeof(Message)) { }
            protected override void AddReaderWriter() { }
        }

        [Fact]
        public void BinaryMessages()
        {
            var converter = new MessageConverter(7);
            // Deserialize must return the subtype that was written, Other, not only the declared
            // Message type.
            var other = converter.Deserialize(converter.Serialize(new Other { Text = "hi" }).ToArray());
            Assert.IsType<Other>(other);
            Assert.Equal("hi", other.Text);
            Assert.Equal("hi!", converter.Deserialize(converter.Serialize(new Message { Text = "hi" }).ToArray()).Text);

            var stream = new MemoryStream();
            // GetMemoryWriter returns a delegate that writes the message into any BinaryWriter;
            // the stream's bytes must deserialize back to the original text.
            converter.GetMemoryWriter(new Other { Text = "x" })(new BinaryWriter(stream));
            Assert.Equal("x", converter.Deserialize(stream.ToArray()).Text);

            // Output from a converter labelled 8 is rejected by one labelled 7, and the error
            // names the label found in the data.
            var wrongLabel = new MessageConverter(8).Serialize(new Other { Text = "hi" }).ToArray();
            Assert.Contains("global label is 8", Assert.Throws<Exception>(() => converter.Deserialize(wrongLabel)).Message);
            var wrongType = converter.Serialize(new Other { Text = "" }).ToArray();
            // Overwriting byte 4 of otherwise valid output must also make Deserialize throw.
            wrongType[4] = 9;
            Assert.Throws<Exception>(() => converter.Deserialize(wrongType));
            Assert.Throws<Exception>(() => new BrokenConverter());
        }

        [Fact]
        public void ConfigParsing()
        {
            // Both \r\n and \n end lines; a repeated key keeps all values in order, "b=" keeps an
            // empty value, and the line without '=' and "c=x=y" produce no key.
            var config = new Config("a=1\r\na=2\nb=\nno value\nc=x=y");
            Assert.Equal(new[] { "1", "2" }, config.Dictionary["a"]);
            Assert.Equal(new[] { "" }, config.Dictionary["b"]);
            Assert.Equal(new[] { "a", "b" }, config.Dictionary.Keys);
        }

        private struct Hex : ICellCoord<Hex>
        {
            public int Column, Row;
            public Hex Create(int column, int row) { return new Hex { Column = column, Row = row }; }
            public int GetColumn() { return Column; }
            public int GetRow() { return Row; }
            public float Distance(Hex other) { return this.GetDistance(other); }
            /// <summary>
            /// Compare orders by row only, and Distance defers to the GetDistance extension.
            /// </summary>
            public CompareResult Compare(Hex value1, Hex value2) { return CompareHelper.CompareInt(value1.Row, value2.Row); }
        }

        [Fact]
        public void HexCellCoordinates()
        {
            var center = new Hex { Column = 2, Row = 2 };
            // The six neighbours of (2, 2) come back in a fixed order starting at (2, 3), each at
            // distance 1; direction 6 is out of range and throws, and GetOpposite negates both
            // components.
            var around = Enumerable.Range(0, 6).Select(d => center.GetDirection(d)).ToList();
            Assert.Equal(new[] { (2, 3), (3, 3), (3, 2), (2, 1), (1, 1), (1, 2) }, around.Select(h => (h.Column, h.Row)));
            Assert.All(around, h => Assert.Equal(1, center.GetDistance(h)));
            Assert.Equal(3, center.GetDistance(new Hex { Column = 0, Row = 3 }));
            Assert.Throws<InvalidOperationException>(() => center.GetDirection(6));
            Assert.Equal((-2, -2), (center.GetOpposite().Column, center.GetOpposite().Row));

            // Radius 0 gives only the centre; radius 2 gives 12 distinct cells, six per unit of
            // radius, all at distance 2.
            Assert.Equal(new[] { center }, center.TraverseOrbit(0));
            var orbit = center.TraverseOrbit(2).ToList();
            Assert.Equal(12, orbit.Distinct().Count());
            Assert.All(orbit, h => Assert.Equal(2, center.GetDistance(h)));
        }

        private class Score : ICompare<Score>
        {
            public int Value;
            public CompareResult Compare(Score other) { return CompareHelper.CompareInt(Value, other.Value); }
        }

        [Fact]
        public void CollectionAndNumberHelpers()
        {
            var list = new List<int> { 1, 2, 3 };
            // TraversePair yields adjacent pairs, n − 1 for n items, and Zip stops at the shorter
            // input, so 3 numbers and 2 letters give 2 results.
            Assert.Equal(new[] { "1-2", "2-3" }, list.TraversePair().Select(p => p.First + "-" + p.Second));
            Assert.Equal(new[] { 0, 1, 2 }, list.TraverseWithIndex().Select(p => p.Index));
            Assert.Equal(new[] { "1a", "2b" }, Helper.Zip(list, new[] { "a", "b" }).Select(p => p.First + p.Second));
            var grouped = new Dictionary<string, List<int>>();
            // AddValue creates the list on a key's first use; IncrementValue starts from zero, so
            // 2 + 3 gives 5; GetValue returns the given default for a missing key.
            grouped.AddValue("a", 1);
            grouped.AddValue("a", 2);
            Assert.Equal(new[] { 1, 2 }, grouped["a"]);
            var counts = new Dictionary<string, int>();
            counts.IncrementValue("x", 2);
            counts.IncrementValue("x", 3);
            Assert.Equal(5, counts["x"]);
            Assert.Equal(7, counts.GetValue("y", 7));
            Assert.Equal(-1, new[] { 3, -1, 2 }.MinimizeCustom(x => x, CompareHelper.CompareInt));
            // OptimizeStrict on an empty array throws instead of returning a default.
            Assert.Throws<Exception>(() => new int[0].OptimizeStrict(x => x, (a, b) => a < b));
            var scores = new[] { new Score { Value = 2 }, new Score { Value = 5 } };
            Assert.Same(scores[1], scores.Maximize2(s => s));
            Assert.True(scores[0].LessOrEqual(scores[1]) && scores[1].GreaterOrEqual(scores[1]) && scores[0].NotEqual(scores[1]));
            Assert.Equal(CompareResult.Greater, CompareHelper.CompareList(3, 1, CompareHelper.CompareInt));
            Assert.Throws<Exception>(() => ((object) "text").CastObject<List<int>>());
            float limited = 3;
            // LimitDownUp clamps in place through ref, so 3 limited to [0, 1] becomes 1.
            Helper.LimitDownUp(ref limited, 0, 1);
            Assert.Equal(1, limited);

            // The factory builds a value on the first Get and that instance is kept, so the added
            // 5 shows on the next Get as [4, 5].
            var defaults = new DictionaryDefault<int, List<int>>(key => new List<int> { key });
            defaults.Get(4).Add(5);
            Assert.Equal(new[] { 4, 5 }, defaults.Get(4));
            Assert.True(defaults.ContainsKey(4));
            defaults.Remove(4);
            Assert.Empty(defaults);

            // Optimizer(true) keeps the object with the largest score and Optimizer(false) the
            // smallest; Any is false before the first Set.
            var best = new Optimizer<string>(true);
            Assert.False(best.Any());
            best.Set("a", 1);
            best.Set("b", 3);
            best.Set("c", 2);
            Assert.Equal("b", best.BestObj);
            var least = new Optimizer<string>(false);
            least.Set("a", 1);
            least.Set("b", 3);
            Assert.Equal("a", least.BestObj);

            // Mod returns a value in [0, m) and Div rounds toward negative infinity, so Div(a, m)
            // × m + Mod(a, m) = a; for a = −7: −2 × 6 + 5 = −7.
            Assert.Equal(new[] { 5, 1, 0 }, new[] { Helper.Mod(-1, 6), Helper.Mod(7, 6), Helper.Mod(-6, 6) });
            Assert.Equal(new[] { -1, -2, -1, 1 }, new[] { Helper.Div(-1, 6), Helper.Div(-7, 6), Helper.Div(-6, 6), Helper.Div(7, 6) });
            Assert.Equal(3f, Helper.Mod(-1f, 4f));
            Assert.Equal(-2, (-1.5).SmartFloor());
            Assert.Equal(-2, (-2.0).SmartFloor());
            // Digit2 and Digit3 left-pad with zeros, leave 123 as is, and throw on negative input.
            Assert.Equal("05|12|007|042|123", string.Join("|", 5.Digit2(), 12.Digit2(), 7.Digit3(), 42.Digit3(), 123.Digit3()));
            Assert.Throws<Exception>(() => (-1).Digit2());
            Assert.Throws<Exception>(() => (-1).Digit3());

            // Only a dot in the last segment counts as an extension, so "dir.v2/file" is
            // unchanged; GetPath keeps the trailing slash and throws when there is none.
            Assert.Equal("dir/sub/file", "dir/sub/file.txt".RemoveExtension());
            Assert.Equal("dir.v2/file", "dir.v2/file".RemoveExtension());
            Assert.Equal("file.txt", "dir/sub/file.txt".RemovePath());
            Assert.Equal("file.txt", "dir\\file.txt".GetFileName());
            Assert.Equal("dir/sub/", "dir/sub/file.txt".GetPath());
            Assert.Throws<Exception>(() => "file.txt".GetPath());
            string left, right;
            // SplitLeft splits at the first separator, leaving "b=c" intact on the right.
            Assert.True("a=b=c".SplitLeft('=', out left, out right));
            Assert.Equal(("a", "b=c"), (left, right));
        }

        [Fact]
        public void ChangeTracking()
        {
            // A new value reports Changed on its first Set even when the value is unchanged;
            // afterwards only a real change counts.
            var flag = new VersionBool(false);
            flag.Set(false);
            Assert.True(flag.Changed);
            flag.Set(false);
            Assert.False(flag.Changed);
            flag.Set(true);
            Assert.True(flag.BecomeTrue());
            flag.Set(false);
            Assert.True(flag.BecomeFalse());

            var value = new VersionValue<int>(1);
            value.Set(1);
            Assert.True(value.Changed);
            value.Set(1);
            Assert.False(value.Changed);
            value.Set(2);
            Assert.True(value.Changed);
            // Reset makes the next Set count as a change even though the value is unchanged.
            value.Reset();
            value.Set(2);
            Assert.True(value.Changed);

            // A 0.005 shift from 0.5 is not counted as a change and PrevValue stays 0.5, while
            // 0.995 reads back as 1 and 0.005 as 0.
            var volume = new VersionFloat01(0);
            volume.Set(0.5f);
            Assert.True(volume.Changed);
            volume.Set(0.505f);
            Assert.False(volume.Changed);
            Assert.Equal(0.5f, volume.PrevValue);
            volume.Set(0.995f);
            Assert.Equal(1f, volume.CurrnetValue);
            volume.Set(0.005f);
            Assert.True(volume.Changed);
            Assert.Equal(0f, volume.CurrnetValue);
        }

        [Fact]
        public void WeakMessages()
        {
            // A sender created with true replays earlier messages to a receiver registered later,
            // flagged with justInited true; later messages arrive flagged false.
            var sender = new WeakSender<string>(true);
            sender.Send("a");
            var late = new WeakReceiver<string>();
            sender.Register(late);
            var seen = new List<string>();
            Assert.True(late.Dispatch((m, justInited) => { seen.Add(m + justInited); return true; }));
            sender.Send("b");
            late.Dispatch((m, justInited) => { seen.Add(m + justInited); return false; });
            Assert.Equal(new[] { "aTrue", "bFalse" }, seen);

            // After Unregister the receiver gets nothing, and a sender created with false keeps no
            // history for late receivers.
            late.Unregister();
            Assert.False(late.Registered);
            sender.Send("c");
            Assert.Empty(late.Queue);

            var noHistory = new WeakSender<string>(false);
            noHistory.Send("a");
            var receiver = new WeakReceiver<string>();
            noHistory.Register(receiver);
            Assert.Empty(receiver.Queue);
        }

        [Fact]
        public void VecAndTransGeometry()
        {
            // A 3-4 vector has length 5, Perp turns (3, 4) into (4, −3), and (1, 2)·(3, 4) = 3 + 8
            // = 11.
            Assert.Equal(5, new Vec(3, 4).Lenght());
            Assert.Equal((4.0, -3.0), (new Vec(3, 4).Perp().X, new Vec(3, 4).Perp().Y));
            Assert.Equal(11, new Vec(1, 2).Dot(new Vec(3, 4)));
            Assert.Equal(1, new Vec(3, 4).NormVec().Lenght(), 9);

            // The point is rotated and then offset: (1, 0) turned by π/2 is (0, 1), and adding (1,
            // 0) gives (1, 1). Rounding to nine places absorbs error from π/2; Back undoes the
            // transform, and Mult of two transforms must match two single applications.
            var trans = new Trans(new Vec(1, 0), Math.PI / 2);
            var moved = trans.Mult(new Vec(1, 0));
            Assert.Equal((1.0, 1.0), (Math.Round(moved.X, 9), Math.Round(moved.Y, 9)));
            var back = trans.Back().Mult(moved);
            Assert.Equal((1.0, 0.0), (Math.Round(back.X, 9), Math.Round(back.Y, 9)));
            var twice = trans.Mult(trans).Mult(new Vec(2, 3));
            var stepwise = trans.Mult(trans.Mult(new Vec(2, 3)));
            Assert.Equal(stepwise.X, twice.X, 9);
            Assert.Equal(stepwise.Y, twice.Y, 9);
        }
    }
}
