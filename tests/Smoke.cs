using System.Windows.Forms;
using Xunit;
namespace SoundBox.NET.Tests
{
    public class Smoke
    {
        [Fact]
        public void Where() { System.Console.WriteLine("SP=" + Application.StartupPath); Assert.Equal("00:05", DirectXMediaPlayer.SecondsToMinsSecs(5)); }
    }
}
