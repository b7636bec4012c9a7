/// <summary>
/// Three barrier kinds, net, circle and cube, as plain enum values.
/// </summary>
public enum BarrierType {
    net,
    circle,
    cube
}
