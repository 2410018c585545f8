/// <summary>
/// Five weapon kinds, implicitly numbered 0 (Gun) to 4 (Shotgun3Way).
/// </summary>
public enum WeaponType
{
    Gun, PrecisionGun, CrossGun, RoteatingGun, Shotgun3Way
}
