// The stand-in host is one per process (one main loop, one window): tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
