Narrator: A new day begins.
[Call:side.story]
