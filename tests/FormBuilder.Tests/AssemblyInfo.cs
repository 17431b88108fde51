using Xunit;

// Windows Forms and GDI+ text drawing under Mono are not safe from several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
