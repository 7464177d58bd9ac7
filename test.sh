#!/usr/bin/env bash
# Builds, starts the example site (with the project's private MariaDB) and tests the three libraries.
set -euo pipefail
cd "$(dirname "$0")"
example/start.sh
dotnet test MELRANEX.sln
