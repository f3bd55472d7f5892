using Xunit;

// The business layer keeps its base URLs and login in static properties: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
