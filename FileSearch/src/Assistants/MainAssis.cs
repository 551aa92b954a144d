/*
 * Declares an internal class with no fields, holding only a no-argument constructor.
 */
namespace FileSearch.Assistants
{
    class MainAssis
    {
        public MainAssis() { }
    }
}
