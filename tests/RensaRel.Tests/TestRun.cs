using Xunit;

// The tests share the program's static state (frm_Main's editors, printers, preferences and
// database object), so no two of them run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
