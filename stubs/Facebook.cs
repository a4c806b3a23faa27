// Stand-in for the Facebook plug-in: only its namespace, which a using line names.
namespace Facebook { internal class Placeholder { } }
