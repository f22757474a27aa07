namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            System.Console.WriteLine("Welravia host");
            return 0;
        }
    }
}
