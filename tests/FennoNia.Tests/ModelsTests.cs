using System;
using FennoNia.Models;
using FennoNia.Properties;
using Xunit;
using static FennoNia.Models.SingletonDataModel;

namespace FennoNia.Tests
{
    public class ModelsTests
    {
        /// <summary>
        /// Worked out by hand. {0x04, 0x1C}: quiz bits 10-12, base 0x004; inverted 0x3FB, rotated right
        /// 0x3FD, rotated left by 3 0x3EF, times 7 gives 0x389; with bits 10-12 back 0x1F89.
        /// {0x21, 0xE4}: quiz bits 10 and 13-15, base 0x021; inverted and rotated 0x1EF, plus 57 gives
        /// 0x228, halves swapped 0x111, neighbours swapped 0x222; with bit 10, 0x622 rotated left by 3
        /// in 13 bits 0x1111, inverted 0x0EEE, with bits 13-15 0xEEEE.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0x04, 0x1C }, new byte[] { 0x89, 0x1F, 0x00, 0x00 })]
        [InlineData(new byte[] { 0x21, 0xE4 }, new byte[] { 0xEE, 0xEE, 0x00, 0x00 })]
        public void GetAuthCodeAnswersTheQuiz(byte[] quiz, byte[] answer)
        {
            Assert.Equal(answer, AuthModel.GetAuthCode(quiz));
        }

        /// <summary>
        /// Two different values in turn, so that a user.config left by an earlier run cannot pass it.
        /// </summary>
        [Fact]
        public void PinLockoutIsReadBackAfterReload()
        {
            foreach (var (count, unlockDate) in new[] { (4, new DateTime(2031, 2, 3, 4, 5, 6)), (1, new DateTime(2032, 7, 8, 9, 10, 11)) })
            {
                AppSaveDataModel.Instance.PinSetFaildCountProperty = count;
                AppSaveDataModel.Instance.PinSetUnlockDateProperty = unlockDate;

                AppSaveData.Default.Reload();

                Assert.Equal(count, AppSaveDataModel.Instance.PinSetFaildCountProperty);
                Assert.Equal(unlockDate, AppSaveDataModel.Instance.PinSetUnlockDateProperty);
            }
        }

        [Fact]
        public void InitializePropertyDataClearsTheDeviceAndKeepsRegionAndPorts()
        {
            var data = SingletonDataModel.Instance;
            data.RegionDataProperty = "General";
            data.PortNameListProperty = new[] { "COM3" };
            data.IsAuthenticatedProperty = true;
            data.ConnectMachineTypeProperty = ConnectMachineType.ToolA_Adapter_Battery;
            data.ToolCPinVaueProperty = "1234";
            data.CollationStatus = CollationStatusType.C_PIN_Tool;

            data.InitializePropertyData();

            Assert.False(data.IsAuthenticatedProperty);
            Assert.Equal(ConnectMachineType.None, data.ConnectMachineTypeProperty);
            Assert.Equal(string.Empty, data.ToolCPinVaueProperty);
            Assert.Equal(CollationStatusType.None, data.CollationStatus);
            Assert.Equal("General", data.RegionDataProperty);
            Assert.Equal(new[] { "COM3" }, data.PortNameListProperty);
        }
    }
}
