using System.Runtime.InteropServices;


public class MyStopWatch
{
    System.Diagnostics.Stopwatch sw;

    [DllImport("kernel32.dll", EntryPoint = "QueryPerformanceCounter", SetLastError = true)]
    extern static bool QueryPerformanceCounter(out long lpPerformanceCount);
    [DllImport("kernel32.dll", EntryPoint = "QueryPerformanceFrequency", SetLastError = true)]
    extern static bool QueryPerformanceFrequency(out long frequency);

    long lpFrequency;
    public MyStopWatch()
    {
        sw = new System.Diagnostics.Stopwatch();
        QueryPerformanceFrequency(out lpFrequency);
        sw.Start();
        sw.Stop();
    }
    public void Start()
    {
        sw.Restart();
    }
    public double Stop()
    {
        sw.Stop();
        double resultUs = (double)sw.ElapsedTicks / (double)lpFrequency * 1000.0 * 1000.0;

        return resultUs;
    }
    public int GetElapsedMilliSeconds()
    {
        long lt = sw.ElapsedTicks * 1000000 / lpFrequency / 1000;
        return (int)lt;
    }
}
