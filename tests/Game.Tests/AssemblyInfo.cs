using Xunit;

// GameDatas and the engine stand-in are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
