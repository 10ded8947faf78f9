using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valmelor.Tests
{
    // hands out device-less placeholders for every asset the code asks for
    class BlankContent : ContentManager
    {
        public BlankContent() : base(new GameServiceContainer(), "Content") { }
        public override T Load<T>(string assetName)
        {
            // GetUninitializedObject runs no constructor, so every asset comes back with all
            // fields zero or null.
            return (T)RuntimeHelpers.GetUninitializedObject(typeof(T));
        }
    }
}
