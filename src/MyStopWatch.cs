using System.Diagnostics;
using System.Runtime.InteropServices;

/// <summary>
/// Stopwatch で10 us以下の時間測定をするのは大変。
/// FileIOによる測定用に臨時に作ったので、while(true) ising などのような小なるプログラムでは調整は必要。
/// </summary>
public class MyStopWatch
{
    // クラス内変数
    private Stopwatch sw;
    private long lpFrequency;

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

    [DllImport("kernel32.dll", SetLastError = true)]
    private static extern bool QueryPerformanceFrequency(out long frequency);

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MyStopWatch()
    {
        // stopwatchをインスタンス化
        sw = new Stopwatch();

        // パフォーマンスカウンタの周波数を取得
        QueryPerformanceFrequency(out lpFrequency);

        // ストップウォッチを開始
        sw.Start();

        // ストップウォッチを停止
        sw.Stop();
    }

    /// <summary>
    /// ストップウォッチを開始
    /// </summary>
    public void Start()
    {
        //ストップウォッチをリスタート
        sw.Restart();
    }

    /// <summary>
    /// 計測値を小数点以下も含めて返す
    /// </summary>
    /// <returns>μs単位での時間。</returns>
    public double Stop()
    {
        sw.Stop();

        // 計測した時間を10^-6sにして返す
        return (double)sw.ElapsedTicks / lpFrequency * 1000000;
    }

    /// <summary>
    /// 計測値をmsに変換して返す。
    /// </summary>
    /// <returns>ミリ秒。</returns>
    public int GetElapsedMilliSeconds()
    {
        return (int)(sw.ElapsedTicks * 1000 / lpFrequency);           // 桁落ち防止
    }
}
