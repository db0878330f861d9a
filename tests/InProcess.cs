using Xunit;

[assembly: CollectionBehavior(MaxParallelThreads = 4)]

[CollectionDefinition("in-process", DisableParallelization = true)]
public class InProcessCollection { }
