namespace Pyro
{
}
