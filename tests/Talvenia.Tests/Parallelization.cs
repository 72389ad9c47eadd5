using Xunit;

// Windows Forms under Mono is not safe with forms made on several threads at once (the test host crashed in
// Pango/cairo): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
