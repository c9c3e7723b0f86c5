using Xunit;

// The engine stand-in, the game's singletons and the save-data folder are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
