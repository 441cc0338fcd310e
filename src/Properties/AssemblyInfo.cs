using System.Runtime.InteropServices;

// The product id: RegistrationForm.AssyGuid() reads it for the activation code and the registration post.
[assembly: Guid("6f1c2a4e-8b3d-4e57-9a02-5d7e3c91b4f8")]

// The tests set and read the saved settings.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("QuateBex.Tests")]
