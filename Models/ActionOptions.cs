/*
 * Numbered kinds of change: add, update and delete, counted from one.
 */
namespace Models
{
    public enum ActionOptions
    {
        Add = 1,
        Update = 2,
        Delete = 3
    }
}
