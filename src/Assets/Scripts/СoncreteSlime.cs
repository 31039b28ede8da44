public enum СoncreteSlime
{
    Blue, Green, Pink, Purple, Yellow, Danger
}
