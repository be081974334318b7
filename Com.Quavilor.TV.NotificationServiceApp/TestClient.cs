// The namespace of the service's test client, which ServiceDB names: nothing in it is used by the service.
namespace TestClient
{
}
