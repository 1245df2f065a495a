/*
 * Counts elapsed time up to a duration after Start, exposing Progress as the ratio of Time to
 * Duration.
 */
namespace Utils
{
public class SimpleAnimator
{
private float Duration;

public float Progress => Time / Duration;

public bool InProgress { get; private set; }

public bool Finished { get; private set; }

private bool InProcessValue;
private float Time;

public SimpleAnimator(float duration)
{
Duration = duration;
InProcessValue = false;
}

public void Start(float duration)
{
Duration = duration;
Time = 0;
InProcessValue = true;
InProgress = true;
}

public void Start()
{
Time = 0;
InProcessValue = true;
InProgress = true;
}

public void Stop()
{
Time = 0;
InProcessValue = false;
InProgress = false;
}

public void OnUpdate(float elapse)
{
// Finished is cleared on every update, so it is true only for the update in which Time passed
// Duration; InProgress also stays true on that update.
Finished = false;
if (InProcessValue)
{
Time += elapse;
if (Time > Duration)
{
InProcessValue = false;
Time = Duration;
Finished = true;
}

InProgress = true;
}
else
{
InProgress = false;
}
}
}
}
