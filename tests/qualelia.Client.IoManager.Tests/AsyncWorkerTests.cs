using System.Threading;
using qualelia.Controls;
using Xunit;

namespace qualelia.Client.IoManager.Tests
{
    // The worker of the symbol loaders: DoWork runs on a pool thread, then completion is raised.
    public class AsyncWorkerTests
    {
        [Fact]
        public void TwoDoWorkHandlersBothRunAndCompletionIsRaised()
        {
            int runs = 0;
            var completed = new ManualResetEvent(false);
            var worker = new AsyncWorker();
            worker.DoWork += (s, e) => Interlocked.Increment(ref runs);
            worker.DoWork += (s, e) => Interlocked.Increment(ref runs);
            worker.RunWorkerCompleted += (s, e) => completed.Set();
            worker.RunWorkerAsync();
            Assert.True(completed.WaitOne(5000), "completion was never raised");
            Assert.Equal(2, runs);
        }
    }
}
