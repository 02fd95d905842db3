// The tests run one after the other: one hosts WCF services on a fixed port, and Mono's WCF is not at ease with parallel hosts and clients.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
