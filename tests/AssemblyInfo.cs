using Xunit;

// Mono's Windows Forms is not safe with forms on several threads of tests run at once (the test
// host crashed so), and many tests share the stand-ins: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
