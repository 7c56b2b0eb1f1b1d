/// <summary>
/// Scene singleton holding the index of the car being shown.
/// </summary>
public class Showroom : ALRORIOSingleton<Showroom> {

	public int carIndex;

}
