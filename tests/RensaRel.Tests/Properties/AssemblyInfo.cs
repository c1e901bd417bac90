using Xunit;

// The program keeps its state in statics (frm_Main's editors and printers, the language table) and
// in files beside the tests (dat/SQL.Json, dat/Preference.Json), and the printer tests share the
// USB serial nodes, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
