// Stand-in for the Hanoi platform client's detailed profile (Hanoi.DetailProfileInfo).
namespace Hanoi
{
    public class DetailProfileInfo
    {
        public int Age { get; set; }
        public GenderType Gender { get; set; }
        public string StatusMessage { get; set; }
    }
}
