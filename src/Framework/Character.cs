namespace Framework
{
    /// <summary>
    /// Base of Player: a named character.
    /// </summary>
    public class Character
    {
        public string name;

        public Character(string name)
        {
            this.name = name;
        }
    }
}
