// Stand-in for System.Management.Automation (PowerShell SDK), which has no runtime for Mono/net48.
// Only the members Runner.cs calls; the script itself runs in pwsh, the PowerShell tool on PATH,
// which hands each record back with its stream name, one JSON line each.
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text;
using System.Text.Json;

namespace System.Management.Automation
{
    public class DataAddedEventArgs : EventArgs
    {
        public int Index { get; }
        public DataAddedEventArgs(int Index) { this.Index = Index; }
    }

    public class PSDataCollection<T> : Collection<T>
    {
        public event EventHandler<DataAddedEventArgs> DataAdded;

        protected override void InsertItem(int Index, T Item)
        {
            base.InsertItem(Index, Item);
            DataAdded?.Invoke(this, new DataAddedEventArgs(Index));
        }
    }

    /// <summary>
    /// A record as pwsh printed it
    /// </summary>
    public abstract class StandInRecord
    {
        private readonly string Text;
        protected StandInRecord(string Text) { this.Text = Text; }
        public override string ToString() => Text;
    }
    public class PSObject : StandInRecord { public PSObject(string Text) : base(Text) { } }
    public class DebugRecord : StandInRecord { public DebugRecord(string Text) : base(Text) { } }
    public class VerboseRecord : StandInRecord { public VerboseRecord(string Text) : base(Text) { } }
    public class WarningRecord : StandInRecord { public WarningRecord(string Text) : base(Text) { } }
    public class InformationRecord : StandInRecord { public InformationRecord(string Text) : base(Text) { } }
    public class ErrorRecord : StandInRecord { public ErrorRecord(string Text) : base(Text) { } }
    public class ProgressRecord : StandInRecord { public ProgressRecord(string Text) : base(Text) { } }

    public class PSDataStreams
    {
        public PSDataCollection<DebugRecord> Debug { get; } = new PSDataCollection<DebugRecord>();
        public PSDataCollection<VerboseRecord> Verbose { get; } = new PSDataCollection<VerboseRecord>();
        public PSDataCollection<WarningRecord> Warning { get; } = new PSDataCollection<WarningRecord>();
        public PSDataCollection<ProgressRecord> Progress { get; } = new PSDataCollection<ProgressRecord>();
        public PSDataCollection<InformationRecord> Information { get; } = new PSDataCollection<InformationRecord>();
        public PSDataCollection<ErrorRecord> Error { get; } = new PSDataCollection<ErrorRecord>();
    }

    public sealed class PowerShell : IDisposable
    {
        /// Runs the script with the parameters splatted and sends every record of streams 2-6,
        /// and of Write-Progress, as {"t":stream,"m":text}; a terminating or parse error as "Terminating"
        private const string Host = @"param([string]$ScriptPath, [string]$ParameterPath)
[Console]::OutputEncoding = [Text.Encoding]::UTF8
function Send([string]$t, $m) { [Console]::Out.WriteLine((ConvertTo-Json -Compress @{ t = $t; m = ""$m"" })) }
function Write-Progress { param([Parameter(Position = 0)][string]$Activity, [Parameter(Position = 1)][string]$Status = 'Processing', [int]$Id = 0, [int]$PercentComplete = -1, [switch]$Completed)
    $r = [System.Management.Automation.ProgressRecord]::new($Id, $Activity, $Status); $r.PercentComplete = $PercentComplete
    if ($Completed) { $r.RecordType = 'Completed' }
    Send 'Progress' $r }
$p = @{}
(Get-Content -Raw $ParameterPath | ConvertFrom-Json).PSObject.Properties | ForEach-Object { $p[$_.Name] = $_.Value }
try {
    & $ScriptPath @p *>&1 | ForEach-Object {
        if ($_ -is [System.Management.Automation.ErrorRecord]) { Send 'Error' $_ }
        elseif ($_ -is [System.Management.Automation.WarningRecord]) { Send 'Warning' $_ }
        elseif ($_ -is [System.Management.Automation.VerboseRecord]) { Send 'Verbose' $_ }
        elseif ($_ -is [System.Management.Automation.DebugRecord]) { Send 'Debug' $_ }
        elseif ($_ -is [System.Management.Automation.InformationRecord]) { Send 'Information' $_ }
        else { Send 'Output' $_ }
    }
} catch { Send 'Terminating' $_ }
";
        private string Script = "";
        private readonly Dictionary<string, object> Parameters = new Dictionary<string, object>();
        private Process Pwsh;
        private readonly List<string> TempFiles = new List<string>();
        private PSDataCollection<PSObject> Output;

        public PSDataStreams Streams { get; } = new PSDataStreams();
        public bool HadErrors { get; private set; }

        public static PowerShell Create() => new PowerShell();

        public PowerShell AddScript(string Script)
        {
            this.Script += Script + Environment.NewLine;
            return this;
        }

        public PowerShell AddParameter(string Name, object Value)
        {
            Parameters[Name] = Value;
            return this;
        }

        private string TempFile(string Extension, string Content)
        {
            string File = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + Extension);
            System.IO.File.WriteAllText(File, Content, new UTF8Encoding(true));
            TempFiles.Add(File);
            return File;
        }

        public IAsyncResult BeginInvoke() => BeginInvoke<PSObject, PSObject>(null, null);

        /// <summary>
        /// Input is ignored here, unlike the SDK, which feeds it to the pipeline.
        /// </summary>
        public IAsyncResult BeginInvoke<TInput, TOutput>(PSDataCollection<TInput> Input, PSDataCollection<TOutput> Output)
        {
            // Only a PSDataCollection<PSObject> receives output; any other output collection gets
            // nothing in this stub.
            this.Output = Output as PSDataCollection<PSObject>;
            var Start = new ProcessStartInfo("pwsh")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                CreateNoWindow = true,
            };
            // Each parameter reaches the script as its ToString text, or null, unlike the SDK,
            // which passes the object itself.
            Start.Arguments = "-NoProfile -NonInteractive -File \"" + TempFile(".ps1", Host) + "\" -ScriptPath \"" + TempFile(".ps1", Script)
                + "\" -ParameterPath \"" + TempFile(".json", JsonSerializer.Serialize(Parameters.ToDictionary(p => p.Key, p => p.Value?.ToString()))) + "\"";
            Pwsh = Process.Start(Start);
            Pwsh.ErrorDataReceived += (sender, e) => { if (!string.IsNullOrEmpty(e.Data)) Add("Error", e.Data); };
            Pwsh.BeginErrorReadLine();
            return new Invocation(Task.Run(() =>
            {
                string Line;
                while ((Line = Pwsh.StandardOutput.ReadLine()) != null)
                {
                    try
                    {
                        using (JsonDocument Record = JsonDocument.Parse(Line))
                        {
                            Add(Record.RootElement.GetProperty("t").GetString(), Record.RootElement.GetProperty("m").GetString());
                        }
                    }
                    catch (JsonException)
                    {
                        Add("Output", Line);
                    }
                }
                Pwsh.WaitForExit();
            }));
        }

        /// <summary>
        /// The running invocation; its wait handle may be closed before the script ends
        /// </summary>
        private sealed class Invocation : IAsyncResult
        {
            public readonly Task Work;
            private readonly ManualResetEvent Done = new ManualResetEvent(false);

            public Invocation(Task Work)
            {
                this.Work = Work;
                Work.ContinueWith(t => { try { Done.Set(); } catch (ObjectDisposedException) { } });
            }

            public bool IsCompleted => Work.IsCompleted;
            public WaitHandle AsyncWaitHandle => Done;
            public object AsyncState => null;
            public bool CompletedSynchronously => false;
        }

        private void Add(string Stream, string Text)
        {
            switch (Stream)
            {
                case "Error": HadErrors = true; Streams.Error.Add(new ErrorRecord(Text)); break;
                case "Warning": Streams.Warning.Add(new WarningRecord(Text)); break;
                case "Verbose": Streams.Verbose.Add(new VerboseRecord(Text)); break;
                case "Debug": Streams.Debug.Add(new DebugRecord(Text)); break;
                case "Information": Streams.Information.Add(new InformationRecord(Text)); break;
                case "Progress": Streams.Progress.Add(new ProgressRecord(Text)); break;
                case "Terminating": HadErrors = true; break;
                case "Output": Output?.Add(new PSObject(Text)); break;
            }
        }

        public PSDataCollection<PSObject> EndInvoke(IAsyncResult Result)
        {
            ((Invocation)Result).Work.Wait();
            // A new, empty collection is returned, so output is only visible through the
            // collection given to BeginInvoke.
            return new PSDataCollection<PSObject>();
        }

        public void Dispose()
        {
            try
            {
                if (Pwsh != null && !Pwsh.HasExited)
                {
                    // pwsh is the tool's launcher: the script runs in a child process of it
                    Process.Start("pkill", "-KILL -P " + Pwsh.Id).WaitForExit();
                    Pwsh.Kill();
                }
            }
            catch (InvalidOperationException) { }
            foreach (string File in TempFiles) System.IO.File.Delete(File);
        }
    }
}
