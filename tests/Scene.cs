using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One of the example's scenes, driven by typed commands; the log is what they printed.</summary>
public sealed class Scene : IDisposable
{
    readonly TextWriter m_out = Console.Out;
    readonly StringWriter m_log = new StringWriter();
    readonly Host m_host;
    public readonly string Storage = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N"));

    public Scene(string name)
    {
        Environment.SetEnvironmentVariable("ANDROID_STORAGE", Storage);
        Console.SetOut(m_log);
        m_host = new Host(name);
    }

    /// <summary>Runs the commands (one a line) and gives back what they printed.</summary>
    public string Do(string commands)
    {
        int start = m_log.GetStringBuilder().Length;
        foreach (string line in commands.Split('\n')) m_host.Run(line);
        return m_log.ToString().Substring(start);
    }

    public string Log { get { return m_log.ToString(); } }

    public T Get<T>(string name) { return Player.FindAny(name).GetComponent<T>(); }

    public void Dispose()
    {
        Console.SetOut(m_out);
        if (Directory.Exists(Storage)) Directory.Delete(Storage, true);
    }
}
