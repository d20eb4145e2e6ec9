using Xunit;

// The game, its saved preferences and the backend folder are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
