using UnityEngine;
using Xunit;

public class MenuTests {
	[Fact]
	public void CarDataUpgradePricesFollowEachStatsOwnLevel() {
		Host.Load("mainmenu");
		var car = ApplicationController.getCarWithModel("car1");
		car.increaseBrakingUpgradeLevel();
		car.increaseBrakingUpgradeLevel();

		Assert.Equal(2000 + 1000, car.upgradeAccelerationPrice);
		Assert.Equal(4000 + 3000, car.upgradeBrakingPrice);
		Assert.Equal(3000, car.upgradeHandlingPrice);
		Assert.Equal(3000, car.upgradeMaxSpeedPrice);
	}
}
