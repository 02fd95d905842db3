using cytaRio.Shared;
using qualelia.Expressions.Data;

namespace qualelia
{
    /// <summary>
    /// The expression compiler of an I/O configuration (the profiles compile their expressions with it): it finds
    /// channels through the configuration's own compiler (IConfig.CreateCompiler), without a server.
    /// </summary>
    public class CIOExpressionCompiler : CExpressionCompilerBase
    {
        private readonly CExpressionCompilerBase configCompiler;

        public CIOExpressionCompiler(IConfig config) : base(config)
        {
            configCompiler = config.CreateCompiler(false);
        }

        public override bool Offline => configCompiler.Offline;

        public override IChannelData SearchChannel(string id) => configCompiler.SearchChannel(id);

        public override IChannelData GetTimeChannel() => configCompiler.GetTimeChannel();

        public override IChannelData SearchTextChannel(string id) => configCompiler.SearchTextChannel(id);

        protected override void CreateSignalDictionary()
        {
        }
    }
}
